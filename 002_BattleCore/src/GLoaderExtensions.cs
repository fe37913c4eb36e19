using FairyGUI;
using UnityEngine;

/// <summary>
/// The game's loader: an icon URL outside the UI packages names a texture bundle, read through
/// ResFunc with the loader as its holder.
/// </summary>
public class GLoaderExtensions : GLoader
{
    protected override void LoadExternal()
    {
        string url = this.url;
        ResFunc.ReadSimpleRes<Texture2D>(this, ResExtType.Texture, url, null, (Texture2D texture, int reqId) =>
        {
            // A late answer for a URL that has since changed is dropped.
            if (texture != null && url == this.url)
            {
                onExternalLoadSuccess(new NTexture(texture));
            }
        });
    }
}
