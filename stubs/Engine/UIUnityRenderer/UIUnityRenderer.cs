// Stand-in for UIUnityRenderer, the NGUI add-on that draws a Unity renderer (here SpriteStudio's) in NGUI's depth order,
// with this project's custom-shader settings: nothing is drawn; it keeps its state (depth and alpha as a UIWidget).
using UnityEngine;

public class UIUnityRenderer : UIWidget
{
    public bool allowSharedMaterial;
    public bool isOverrideShader;
    public string customShaderName;
    public Shader customShader;

    public void resetDrawCall() { }
}
