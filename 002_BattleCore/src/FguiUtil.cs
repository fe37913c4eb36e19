/*
 * Static FairyGUI helpers that dim or restore a component, register the default font, and size a
 * view to full screen. MakeFullScreen detects the device once and caches the result in two static
 * flags.
 */
using FairyGUI;
using UnityEngine;

public class FguiUtil
{
	private const int DangerAreaWidth = 60;
	private static bool _checkDevice = false;
	private static bool _isIphoneX = false;

	public static void CompDark(GObject target, bool bDark, bool bCanClick = false)
	{
		// Touchability follows bCanClick in both branches, so undimming with the default argument
		// also leaves the component unclickable.
		target.touchable = bCanClick;
		if (bDark)
        {
            ColorFilter matrix;
            if (target.filter == null)
            {
                matrix = new ColorFilter();
                target.filter = matrix;
            }
            else
            {
                matrix = (ColorFilter)target.filter;
            }
            // Resetting before adjusting means repeated calls keep the same -0.2 brightness
            // instead of darkening further.
            matrix.Reset();
            matrix.AdjustBrightness(-0.2f);
        }
        else if (target.filter != null)
        {
			((ColorFilter)target.filter).Reset();
        }
    }

	public static void SetDefaultFont(string fontName)
	{
		UIConfig.defaultFont = fontName;
		DynamicFont font = new DynamicFont(fontName, true);
		FontManager.RegisterFont(font, null);
	}

	public static void MakeFullScreen(GComponent compUI)
	{
		// The root size is checked only on the first call, so a later change in root size is not
		// picked up.
		if(!_checkDevice)
		{
			//Iphone X
			if((int) GRoot._inst.width == 1624 && (int) GRoot._inst.height == 750)
			{
				_isIphoneX = true;
			}
			else
			{
				_isIphoneX = false;
			}
			_checkDevice = true;
		}

		if(!_isIphoneX)
		{
			compUI.MakeFullScreen();
		}
		else
		{
			// The 1624-wide root loses 60 on each side, giving a 1504-wide view placed at x = 60.
			compUI.SetSize(1624 - DangerAreaWidth * 2, GRoot._inst.height);
            compUI.SetXY(DangerAreaWidth, 0);
		}
	}
}
