/*
 * Draws a fixed demo layout through the solvodex GUI hook: a label, a button, and a texture with
 * its caption drawn over it, all in the assigned skin.
 */
using UnityEngine;
using solvodex;
public class SampleGUI : SolvodexGUI
{
    public GUISkin skin;
    public Texture tex;
    public override void OnSolvodexGUI()
    {
        GUI.skin = skin;
        //Use GUI
        GUI.Label(new Rect(250, 100, 200, 50), "Label");
        GUI.Button(new Rect(250, 150, 200, 100), "Button");
        GUI.DrawTexture(new Rect(250, 250, 200, 100), tex);
        GUI.Label(new Rect(250, 250, 200, 100), "Texture");
    }
}
