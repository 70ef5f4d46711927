/*
 * Holds the look-and-feel choices (skin name, style, XP theme flag) and five grid colors, and
 * moves them to and from a property collection. State comes from a live UserLookAndFeel, from
 * built-in defaults, or from Deserialize, which reads the keys Serialize writes. The three
 * look-and-feel values change only through construction or Deserialize, while the colors also have
 * setters.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using DevExpress.LookAndFeel;

namespace Velnelin.Core.Configuration
{
  #region UISettings Class
  /// <summary>
  /// Captures UI state to persistence
  /// </summary>
  public sealed class UISettings
  {
    /// <summary>
    /// Copies only the look-and-feel values; the colors keep their field initializer defaults.
    /// </summary>
    public UISettings(UserLookAndFeel lf)
    {
      skinName_ = lf.ActiveSkinName;
      style_ = lf.Style;
      useXPTheme_ = lf.UseWindowsXPTheme;
    }

    public UISettings()
    {
      InitializeDefaults();
    }

    /// <summary>
    /// Sets the same values as the field initializers; Deserialize calls it to reset every field
    /// after a failed read.
    /// </summary>
    private void InitializeDefaults()
    {
      skinName_ = "Office 2007 Black";
      style_ = LookAndFeelStyle.Skin;
      useXPTheme_ = false;

      alternatingColor1_ = Color.White;
      alternatingColor2_ = Color.AliceBlue;
      weekendColor_ = Color.LightBlue;      
      nowMarkerColor_ = Color.FromArgb(255, 128, 0);
      selectedEventsColor_ = Color.FromArgb(128, 128, 255);
    }

    /// <summary>
    /// The style is written as its enum name so Deserialize can turn it back with Enum.Parse;
    /// colors are stored as Color values.
    /// </summary>
    public void Serialize(IPropertyCollection state)
    {
      // serialize options
      state.Add(new Property("SkinName", skinName_));
      state.Add(new Property("Style", style_.ToString()));
      state.Add(new Property("UseXPTheme", useXPTheme_));
      state.Add(new Property("alt_color_1", alternatingColor1_));
      state.Add(new Property("alt_color_2", alternatingColor2_));
      state.Add(new Property("weekend_color", weekendColor_));
      state.Add(new Property("selected_color", selectedEventsColor_));
      state.Add(new Property("now_color", nowMarkerColor_));
    }
    /// <summary>
    /// The three look-and-feel entries are required: any exception while reading or casting them,
    /// or from Enum.Parse on an unknown style name, lands in the catch and resets all fields to
    /// defaults, including values already read. Colors are optional and keep their current values
    /// when TryGetColor finds none.
    /// </summary>
    public void Deserialize(IPropertyCollection state)
    {
      try
      {
        skinName_ = (string)state["SkinName"].Values[0];
        style_ = (LookAndFeelStyle)Enum.Parse(typeof(LookAndFeelStyle), (string)state["Style"].Values[0]);
        useXPTheme_ = (bool)state["UseXPTheme"].Values[0];

        Color c;
        if (TryGetColor(state, "alt_color_1", out c))
          alternatingColor1_ = c;
        if (TryGetColor(state, "alt_color_2", out c))
          alternatingColor2_ = c;
        if (TryGetColor(state, "weekend_color", out c))
          weekendColor_ = c;
        if (TryGetColor(state, "selected_color", out c))
          selectedEventsColor_ = c;
        if (TryGetColor(state, "now_color", out c))
          nowMarkerColor_ = c;
      }
      catch
      {
        // initialize defaults
        InitializeDefaults();
      }
    }

    /// <summary>
    /// Succeeds only when the key exists and its first value is a Color; a missing key, an empty
    /// value list or another value type returns false with White in c.
    /// </summary>
    private static bool TryGetColor(IPropertyCollection viewOptions, string option_name, out Color c)
    {
      IProperty color_option = null; ;
      if (viewOptions.TryGetValue(option_name, out color_option))
      {
        if (color_option.Values.Count > 0 && color_option.Values[0] is Color)
        {
          c = (Color)color_option.Values[0];
          return true;
        }
      }

      c = Color.White;
      return false;
    }

    // current skin name and style
    public string SkinName
    {
      get { return skinName_; }
    }

    public LookAndFeelStyle Style
    {
      get { return style_; }
    }    

    public bool UseXPTheme
    {
      get { return useXPTheme_; }
    }

    public Color AlternatingColor1
    {
      get { return alternatingColor1_;  }
      set { alternatingColor1_ = value; }
    }

    public Color AlternatingColor2
    {
      get { return alternatingColor2_; }
      set { alternatingColor2_ = value; }
    }

     public  Color WeekendColor
    {
      get { return weekendColor_; }
      set { weekendColor_ = value; }
    }

    public Color NowMarkerColor
    {
      get { return nowMarkerColor_; }
      set { nowMarkerColor_ = value; }
    }

    public Color SelectedEventsColor
    {
      get { return selectedEventsColor_; }
      set { selectedEventsColor_ = value; }
    }
    
    // members
    private string skinName_;
    private LookAndFeelStyle style_;
    private bool useXPTheme_;
    /// <summary>
    /// These initial colors match the ones InitializeDefaults sets.
    /// </summary>
    private Color alternatingColor1_ = Color.White;
    private Color alternatingColor2_ = Color.AliceBlue;
    private Color weekendColor_ = Color.LightBlue;
    private Color nowMarkerColor_ = Color.FromArgb(255, 128, 0);
    private Color selectedEventsColor_ = Color.FromArgb(128, 128, 255);  
  }
  #endregion
}
