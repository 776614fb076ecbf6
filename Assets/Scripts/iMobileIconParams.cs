/*
 * Two plain holders for i-mobile icon ad settings, one for Android and one for iOS, whose
 * constructors give every property a default that callers can overwrite. Both default to 4 icons,
 * a justified layout, titles and title shadows on, a white title colour, a black shadow colour,
 * and zeros or empty strings elsewhere. The Android type adds layout width, gravity, title length
 * cut and shadow radius, and it uses ints where the iOS type uses floats for sizes and margins.
 */
using UnityEngine;

#pragma warning disable 414
public class iMobileIconParams_Android
{
    public iMobileIconParams_Android()
    {
        iconNumber = 4;
        iconSize = 0;
        iconSpaceMargin = 0;
        adIconViewLayoutWidth = 0;
        iconGravity = "";
        iconJustify = true;
        iconMarginLeft = 0;
        iconMarginRight = 0;
        iconMarginTop = 0;
        iconMarginBottom = 0;
        iconTitleEnable = true;
        iconTitleLengthCut = true;
        iconTitleFontFileName = "";
        iconTitleFontSize = 0;
        iconTitleFontColor = "#FFFFFF";
        iconTitleGravity = "";
        iconTitleShadowEnable = true;
        iconTitleShadowColor = "#000000";
        iconTitleShadowDx = 0;
        iconTitleShadowDy = 0;
        iconTitleShadowRadus = 0;
    }

    public int iconNumber { get; set;}
    public int iconSize { get; set; }
    public int iconSpaceMargin { get; set; }
    public int adIconViewLayoutWidth { get; set; }
    public string iconGravity { get; set; }
    public bool iconJustify { get; set; }
    public int iconMarginLeft { get; set; }
    public int iconMarginRight { get; set; }
    public int iconMarginTop { get; set; }
    public int iconMarginBottom { get; set; }
    public bool iconTitleEnable { get; set; }
    public bool iconTitleLengthCut { get; set; }
    public string iconTitleFontFileName { get; set; }
    public int  iconTitleFontSize { get; set; }
    public string iconTitleFontColor { get; set; }
    public string iconTitleGravity { get; set; }
    public bool iconTitleShadowEnable { get; set; }
    public string iconTitleShadowColor { get; set; }
    /// <summary>
    /// Shadow offsets and radius are floats even on Android, where sizes and margins are ints.
    /// </summary>
    public float iconTitleShadowDx { get; set; }
    public float iconTitleShadowDy { get; set; }
    public float iconTitleShadowRadus { get; set; }
}

public class iMobileIconParams_iOS
{
    public iMobileIconParams_iOS()
    {
        iconNumber = 4;
        iconSize = 0f;
        iconSpaceMargin = 0f;
        iconJustify = true;
        iconMarginLeft = 0f;
        iconMarginRight = 0f;
        iconMarginTop = 0f;
        iconMarginBottom = 0f;
        iconTitleEnable = true;
        iconTitleFontFileName = "";
        iconTitleFontSize = 0;
        // Lower-case hex here and upper-case on Android; both spell the same colour.
        iconTitleFontColor = "#ffffff";
        iconTitleGravity = "";
        iconTitleShadowEnable = true;
        iconTitleShadowColor = "#000000";
        iconTitleShadowDx = 0f;
        iconTitleShadowDy = 0f;
    }

    public int iconNumber { get; set; }
    public float iconSize { get; set; }
    public float iconSpaceMargin { get; set; }
    public bool iconJustify { get; set; }
    public float iconMarginLeft { get; set; }
    public float iconMarginRight { get; set; }
    public float iconMarginTop { get; set; }
    public float iconMarginBottom { get; set; }
    public bool iconTitleEnable { get; set; }
    public string iconTitleFontFileName { get; set; }
    public int iconTitleFontSize { get; set; }
    public string iconTitleFontColor { get; set; }
    public string iconTitleGravity { get; set; }
    public bool iconTitleShadowEnable { get; set; }
    public string iconTitleShadowColor { get; set; }
    public float iconTitleShadowDx { get; set; }
    public float iconTitleShadowDy { get; set; }
}
