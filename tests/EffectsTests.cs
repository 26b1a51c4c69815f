/*
 * Visual helpers are checked here: texture scrollers, what UI buttons do when clicked, flashing,
 * timed fading destruction and render queue shifts. Each test builds a small scene or a played
 * level, runs frames and reads renderers and materials.
 */
using UnityEngine;
using Xunit;

public class EffectsTests : Host
{
	[Fact]
	public void ScrollersOffsetTheirTextureByTimeAlongTheirAxis()
	{
		Load("scroll", () =>
		{
			Level.Make("Horizontal", 0, 0, 1, typeof(MeshRenderer), typeof(HorizontalScroller));
			Level.Make("Vertical", 0, 0, 1, typeof(MeshRenderer), typeof(VerticalScroller)).GetComponent<VerticalScroller>().scrollSpeed = 0.5f;
			Level.Make("VerticalAlt", 0, 0, 1, typeof(MeshRenderer), typeof(VerticalScrollerAlt));
		});
		// Each offset equals Time.time times the speed: 0.25 for the two scrollers left at their
		// default, 0.5 where scrollSpeed is set.
		Run(2);
		Assert.Equal(new Vector2(Time.time * 0.25f, 0), Find<Renderer>("Horizontal").material.mainTextureOffset);
		Assert.Equal(new Vector2(0, Time.time * 0.5f), Find<Renderer>("Vertical").material.mainTextureOffset);
		Assert.Equal(new Vector2(0, Time.time * 0.25f), Find<Renderer>("VerticalAlt").material.mainTextureOffset);
	}

	[Fact]
	public void AClickedButtonPlaysItsSoundAndPunchesUntilDoneOrDisablesAndFades()
	{
		Play(() =>
		{
			UIButton pause = Find<UIButton>("ButtonPause");
			pause.bAnimateOnClick = true;
			pause.soundClick = (AudioClip)Resources.Load("Audio/FX/button");
			Find<UIButton>("ButtonResume").bDisableOnClick = true;
			GameObject.Find("ButtonResume").AddComponent<GUITexture>();
		});
		UIButton button = Find<UIButton>("ButtonPause");
		// 460, 300 is the pause button. With bAnimateOnClick the pause waits for its punch, so the
		// game is not paused yet. It is paused after 0.6 s, when the sound object is gone and the
		// scale is back to 30.
		Click(460, 300);
		Assert.True(button.Animating());
		Assert.Equal("button", button.sound.GetComponent<AudioSource>().clip.name);
		Assert.False(GameManager.Instance.Paused());
		Run(0.6f);
		Assert.False(button.Animating());
		Assert.True(GameManager.Instance.Paused());
		Assert.True(button.sound == null);
		Assert.Equal(Scale2D.Scale(new Vector3(30, 30, 1)), button.transform.localScale);

		Run(0.1f);
		// A disabling click fades the resume button's GUITexture to alpha 0.2; the unpause only
		// lands one frame later.
		Click(180, 160);
		Assert.False(Find<UIButton>("ButtonResume").Active());
		Assert.Equal(0.2f, GameObject.Find("ButtonResume").guiTexture.color.a);
		Engine.Frame(FrameTime);
		Assert.False(GameManager.Instance.Paused());
	}

	[Fact]
	public void FlashesBlinkTimedObjectsFadeAndGoAndTheRenderQueueShifts()
	{
		Load("effects", () =>
		{
			Flash flash = Level.Make("Flash", 0, 0, 1, typeof(MeshRenderer), typeof(Flash)).GetComponent<Flash>();
			flash.fOnTime = flash.fOffTime = 0.1f;
			flash.m_bActive = true;
			Level.Make("Timed", 0, 0, 1, typeof(MeshRenderer), typeof(TimedDestroy)).GetComponent<TimedDestroy>().Life = 1;
			Level.Make("Queue", 0, 0, 1, typeof(MeshRenderer), typeof(MaterialRenderQueue)).GetComponent<MaterialRenderQueue>().QueueModifier = 5;
		});
		bool bSeenOff = false;
		bool bSeenOn = false;
		// Twenty frames are about 0.67 s, several 0.1 s on and off periods, so the renderer must
		// be seen off and later on again.
		for (int i = 0; i < 20; i++)
		{
			Engine.Frame(FrameTime);
			bSeenOff |= !Find<Renderer>("Flash").enabled;
			bSeenOn |= bSeenOff && Find<Renderer>("Flash").enabled;
		}
		Assert.True(bSeenOn);
		// QueueModifier 5 must yield a render queue of 2005.
		Assert.Equal(2005, Find<Renderer>("Queue").material.renderQueue);

		// With Life 1, alpha sits between 0.5 and 0.95 after 1 s; 1.5 s later the object is
		// destroyed.
		Run(1);
		Assert.InRange(Find<Renderer>("Timed").material.color.a, 0.5f, 0.95f);
		Run(1.5f);
		Assert.Null(GameObject.Find("Timed"));

		// a new on-time counts from the first tick; stopped while off, it finishes visible
		Flash flash = Find<Flash>("Flash");
		flash.renderer.enabled = true;
		flash.StartFlash(0.5f, 0.1f, 0);
		// 0.15 s is past the 0.1 off time but still inside the new 0.5 on time.
		Run(0.15f);
		Assert.True(flash.renderer.enabled);
		RunUntil(() => !flash.renderer.enabled);
		flash.StopFlash();
		Assert.True(flash.renderer.enabled);
	}
}
