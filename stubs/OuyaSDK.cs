// Stand-in for the OUYA console SDK: its store and system menu. Not the SDK, and not a store: it answers
// unpaid, always, on the next frame as the console's callbacks would: a receipt list comes back empty and a
// purchase is cancelled. No setting, start or file makes it answer paid. For the host, MenuButtonUp()
// presses the console's menu button.
using System.Collections.Generic;
using UnityEngine;

public static class OuyaSDK
{
	public interface IGetProductsListener
	{
		void OuyaGetProductsOnSuccess(List<Product> products);
		void OuyaGetProductsOnFailure(int errorCode, string errorMessage);
		void OuyaGetProductsOnCancel();
	}

	public interface IPurchaseListener
	{
		void OuyaPurchaseOnSuccess(Product product);
		void OuyaPurchaseOnFailure(int errorCode, string errorMessage);
		void OuyaPurchaseOnCancel();
	}

	public interface IGetReceiptsListener
	{
		void OuyaGetReceiptsOnSuccess(List<Receipt> receipts);
		void OuyaGetReceiptsOnFailure(int errorCode, string errorMessage);
		void OuyaGetReceiptsOnCancel();
	}

	public interface IMenuButtonUpListener
	{
		void OuyaMenuButtonUp();
	}

	public interface IMenuAppearingListener
	{
		void OuyaMenuAppearing();
	}

	public class Product
	{
	}

	public class Receipt
	{
		public string identifier;
	}

	public class Purchasable
	{
		public string productId;

		public Purchasable(string productId) { this.productId = productId; }
	}

	// delivers the store's answers in its Update, as the SDK's callbacks reach the game between frames
	class OuyaGameObject : MonoBehaviour
	{
		internal readonly List<System.Action> m_Answers = new List<System.Action>();

		void Update()
		{
			System.Action[] answers = m_Answers.ToArray();
			m_Answers.Clear();
			foreach (System.Action answer in answers)
			{
				answer();
			}
		}
	}

	// the listeners registered for one kind, as the SDK keeps them
	static class Listeners<T>
	{
		internal static readonly List<T> s_List = new List<T>();
	}

	static OuyaGameObject s_GameObject;

	public static void registerGetProductsListener(IGetProductsListener listener) { Listeners<IGetProductsListener>.s_List.Add(listener); }
	public static void unregisterGetProductsListener(IGetProductsListener listener) { Listeners<IGetProductsListener>.s_List.Remove(listener); }
	public static void registerPurchaseListener(IPurchaseListener listener) { Listeners<IPurchaseListener>.s_List.Add(listener); }
	public static void unregisterPurchaseListener(IPurchaseListener listener) { Listeners<IPurchaseListener>.s_List.Remove(listener); }
	public static void registerGetReceiptsListener(IGetReceiptsListener listener) { Listeners<IGetReceiptsListener>.s_List.Add(listener); }
	public static void unregisterGetReceiptsListener(IGetReceiptsListener listener) { Listeners<IGetReceiptsListener>.s_List.Remove(listener); }
	public static void registerMenuButtonUpListener(IMenuButtonUpListener listener) { Listeners<IMenuButtonUpListener>.s_List.Add(listener); }
	public static void unregisterMenuButtonUpListener(IMenuButtonUpListener listener) { Listeners<IMenuButtonUpListener>.s_List.Remove(listener); }
	public static void registerMenuAppearingListener(IMenuAppearingListener listener) { Listeners<IMenuAppearingListener>.s_List.Add(listener); }
	public static void unregisterMenuAppearingListener(IMenuAppearingListener listener) { Listeners<IMenuAppearingListener>.s_List.Remove(listener); }

	public static bool isIAPInitComplete() { return true; }

	public static void requestReceiptList()
	{
		Answer(delegate
		{
			foreach (IGetReceiptsListener listener in Listeners<IGetReceiptsListener>.s_List.ToArray())
			{
				listener.OuyaGetReceiptsOnSuccess(new List<Receipt>());
			}
		});
	}

	public static void requestPurchase(Purchasable purchasable)
	{
		Answer(delegate
		{
			foreach (IPurchaseListener listener in Listeners<IPurchaseListener>.s_List.ToArray())
			{
				listener.OuyaPurchaseOnCancel();
			}
		});
	}

	// for the host: the console's menu button, pressed and released
	public static void MenuButtonUp()
	{
		foreach (IMenuButtonUpListener listener in Listeners<IMenuButtonUpListener>.s_List.ToArray())
		{
			listener.OuyaMenuButtonUp();
		}
		foreach (IMenuAppearingListener listener in Listeners<IMenuAppearingListener>.s_List.ToArray())
		{
			listener.OuyaMenuAppearing();
		}
	}

	static void Answer(System.Action answer)
	{
		if (s_GameObject == null)
		{
			GameObject gameObject = new GameObject("OuyaGameObject");
			Object.DontDestroyOnLoad(gameObject);
			s_GameObject = gameObject.AddComponent<OuyaGameObject>();
		}
		s_GameObject.m_Answers.Add(answer);
	}

	internal static void Clear()
	{
		Listeners<IGetProductsListener>.s_List.Clear();
		Listeners<IPurchaseListener>.s_List.Clear();
		Listeners<IGetReceiptsListener>.s_List.Clear();
		Listeners<IMenuButtonUpListener>.s_List.Clear();
		Listeners<IMenuAppearingListener>.s_List.Clear();
	}
}
