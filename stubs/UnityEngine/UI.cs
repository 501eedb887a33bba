// Stand-in for the Unity engine: the UI image, a Behaviour with a colour and a material.
namespace UnityEngine.UI;

public class Image : Behaviour
{
    public Color color = new Color(1, 1, 1, 1);
    public Material material = new();
}
