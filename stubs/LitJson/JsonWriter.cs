// Stand-in for LitJson's JsonWriter: JsonTypes.cs names it in its delegates and nothing calls a member of it.
namespace LitJson
{
	public class JsonWriter
	{
	}
}
