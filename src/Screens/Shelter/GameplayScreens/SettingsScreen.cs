/*
 * Shows a settings screen where plus and minus buttons step music volume and scroll sensitivity
 * between 0 and 5, two buttons flip the vibration and sound-effect flags, and one button starts
 * the current layout's campaign-reset transition. The constructor runs OrganiseLayout first, so
 * every control rectangle exists before a button is built from it. Initialise then binds the
 * shared settings object, which DrawContents and every button handler read or write. Each level is
 * drawn as five texture slices: full colour up to the current value and dimmed after it.
 */
namespace ALDARO.Screens.Shelter.GameplayScreens;

using System;
using ALDARO.Screens.Templates;
using static ALDARO.ALDARO_Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;

internal class SettingsScreen : ST_ButtonScreen{
    /// <summary>
    /// Taken from the game's settings in Initialise and null until then, so drawing and the button
    /// handlers depend on Initialise having run first.
    /// </summary>
    private SettingsWrapper Settings;

    private Texture2D _volumeTexture;
    /// <summary>
    /// Five slices lie side by side in the volume texture. Their widths are 65, 44, 48, 45 and 54,
    /// which add up to 256. The music bar and the scroll bar both use the same slice index.
    /// </summary>
    private Rectangle[] _volumeSource;
    /// <summary>
    /// Each x equals the previous x plus the previous slice width, starting at 112 (112+65=177,
    /// 177+44=221), so the slices touch and the bar ends at 368.
    /// </summary>
    private Rectangle[] _volumeDestMusic;
    private Rectangle[] _volumeDestScroll;

    // Controls
    private Rectangle _rectVolumeUp;
    private Rectangle _rectVolumeDown;
    private Rectangle _rectSensitivityUp;
    private Rectangle _rectSensitivityDown;
    private Rectangle _rectVibration;
    private Rectangle _rectSfx;
    private Rectangle _rectCampaign;

    // Text
    public Vector2 PointCaption_Music;
    public Vector2 PointCaption_Scroll;
    public Vector2 PointCaption_Vibrate;
    public Vector2 PointCaption_VibrateEnabled;
    public Vector2 PointCaption_Sfx;
    public Vector2 PointCaption_SfxEnabled;
    public Vector2 PointCaption_Reset;
    public Vector2 PointCaption_Warning;

    // Private members
    private Color _colourDisabled = new Color(32,32,32,32);


    /// <summary>
    /// OrganiseLayout must run before the buttons are built because Rectangle is a struct and is
    /// passed by value. A layout change made after a button is created would not move that button.
    /// </summary>
    public SettingsScreen() {
        OrganiseLayout();

        this.Buttons.Add(new TextureButton(
            _rectVolumeUp,
            "Textures/Menus/Settings/TEX_GUI_Plus",
            this.MusicVolumeUp
            ));
        this.Buttons.Add(new TextureButton(
            _rectVolumeDown,
            "Textures/Menus/Settings/TEX_GUI_Minus",
            this.MusicVolumeDown
            ));
        this.Buttons.Add(new TextureButton(
            _rectSensitivityUp,
            "Textures/Menus/Settings/TEX_GUI_Plus",
            this.ScrollSensitivityUp
            ));
        this.Buttons.Add(new TextureButton(
            _rectSensitivityDown,
            "Textures/Menus/Settings/TEX_GUI_Minus",
            this.ScrollSensitivityDown
            ));
        this.Buttons.Add(new TextureButton(
            _rectVibration,
            "Textures/Menus/Settings/TEX_GUI_Vibrate",
            this.ToggleVibration
            ));
        this.Buttons.Add(new TextureButton(
            _rectSfx,
            "Textures/Menus/Settings/TEX_GUI_Sound",
            this.ToggleSFX
            ));
        this.Buttons.Add(new TextureButton(
            _rectCampaign,
            "Textures/Menus/Settings/TEX_GUI_ResetCampaign",
            this.ResetCampaign
            ));

        // The screen starts visible, and HideOnPress is false so the screen is not hidden when a
        // button is pressed and values can be stepped repeatedly.
        this.ButtonState = State.Visible;
        this.HideOnPress = false;
    }

    private void OrganiseLayout() {
        // Without a device back button, offsetY stays 0. With one, every row moves up by a share
        // of 80 px.
        bool ownBack = !Manager_Platform.UseDeviceBackButton;

        int offsetY = ownBack ? 0 : 80;

        // Extra virtual height beyond 800; it is negative on shorter screens.
        int increase = PortraitRect.Height - 800;

        // The music row moves up by the full offsetY and never takes extra height. The lower rows
        // take roughly one third, two thirds and all of increase. With a device back button at
        // height 800, the rows sit at -28, 172, 430 and 630. Without one at height 1100 (increase
        // 300), scroll is 227+99=326, vibrate is 460+199=659 and reset is 935.
        int offsetMusic = 52 - offsetY;
        int offsetScroll = 227 - (int)(offsetY * 0.6875) + (int)(increase * 0.3333);
        int offsetVibrate = 460 - (int)(offsetY * 0.375) + (int)(increase * 0.6666);
        int offsetReset = 635 - (int)(offsetY * 0.0625) + increase;

        _volumeSource = new Rectangle[] {
            new Rectangle(0, 0, 65, 256),
            new Rectangle(65, 0, 44, 256),
            new Rectangle(109, 0, 48, 256),
            new Rectangle(157, 0, 45, 256),
            new Rectangle(202, 0, 54, 256)
        };
        
        _volumeDestMusic = new Rectangle[] {
            new Rectangle(112, offsetMusic, 65, 256),
            new Rectangle(177, offsetMusic, 44, 256),
            new Rectangle(221, offsetMusic, 48, 256),
            new Rectangle(269, offsetMusic, 45, 256),
            new Rectangle(314, offsetMusic, 54, 256)
        };
        
        _volumeDestScroll = new Rectangle[] {
            new Rectangle(112, offsetScroll, 65, 256),
            new Rectangle(177, offsetScroll, 44, 256),
            new Rectangle(221, offsetScroll, 48, 256),
            new Rectangle(269, offsetScroll, 45, 256),
            new Rectangle(314, offsetScroll, 54, 256)
        };
        
        // Controls
        _rectVolumeUp = new Rectangle(352, offsetMusic+64, 128, 128);
        // The minus buttons sit at x 0 and the plus buttons at x 352, each 128 px square and 64 px
        // below the top of its bar row.
        _rectVolumeDown = new Rectangle(0, offsetMusic+64, 128, 128);
        _rectSensitivityUp = new Rectangle(352, offsetScroll+64, 128, 128);
        _rectSensitivityDown = new Rectangle(0, offsetScroll+64, 128, 128);
        _rectVibration = new Rectangle(30, offsetVibrate, 180, 140);
        _rectSfx = new Rectangle(270, offsetVibrate, 180, 140);
        _rectCampaign = new Rectangle(30, offsetReset, 420, 140);
        
        // Captions
        PointCaption_Music = new Vector2(22, _rectVolumeDown.Top-14);
        // Captions are anchored to the control rectangles, so they follow the row offsets. The
        // Enabled and Warning points sit 8 px right of and 12 px below a control's bottom-right
        // corner.
        PointCaption_Scroll = new Vector2(22, _rectSensitivityDown.Top-24);
        PointCaption_Vibrate = new Vector2(_rectVibration.Left-8, _rectVibration.Top-12);
        PointCaption_VibrateEnabled = new Vector2(_rectVibration.Right+8 , _rectVibration.Bottom+12);
        PointCaption_Sfx = new Vector2(_rectSfx.Left-8, _rectSfx.Top-12);
        PointCaption_SfxEnabled = new Vector2(_rectSfx.Right+8 , _rectSfx.Bottom+12);
        PointCaption_Reset = new Vector2(_rectCampaign.Left-8, _rectCampaign.Top-12);
        PointCaption_Warning = new Vector2(_rectCampaign.Right+8 , _rectCampaign.Bottom+12);
    }

    public override void Initialise() {
        Settings = Manager.STKGame.Settings;

        base.Initialise();
    }

    protected override void Load(ContentManager content) {
        // UnloadContent clears this reference again before calling the base class.
        _volumeTexture = content.Load<Texture2D>("Textures/Menus/Settings/TEX_GUI_Volume");

        base.Load(content);
    }

    public override void UnloadContent() {
        _volumeTexture = null;

        base.UnloadContent();
    }

    protected override void DrawContents(SpriteBatch spriteBatch) {
        base.DrawContents(spriteBatch);

        // The first loop draws slices 1..value in white. The second draws 5 down to value+1
        // dimmed, so all five slices are always drawn. For example, at value 3, slices 0–2 are
        // white and slices 4 and 3 are dimmed. The indexing relies on the value staying within
        // 0..5, which the step handlers keep.
        for (int i = 1; i <= Settings.VolumeMusic; i++) {
            spriteBatch.Draw(_volumeTexture, _volumeDestMusic[i-1], _volumeSource[i-1], Color.White);
        }

        for (int i = 5; i > Settings.VolumeMusic; i--) {
            spriteBatch.Draw(_volumeTexture, _volumeDestMusic[i-1], _volumeSource[i-1], this._colourDisabled);
        }

        for (int i = 1; i <= Settings.ScrollSensitivity; i++) {
            spriteBatch.Draw(_volumeTexture, _volumeDestScroll[i-1], _volumeSource[i-1], Color.White);
        }

        for (int i = 5; i > Settings.ScrollSensitivity; i--) {
            spriteBatch.Draw(_volumeTexture, _volumeDestScroll[i-1], _volumeSource[i-1], this._colourDisabled);
        }
    }

    /// <summary>
    /// Clamps at the top of the 0..5 range. A press at 5 does nothing.
    /// </summary>
    private void MusicVolumeUp() {
        if (Settings.VolumeMusic < 5)
            Settings.VolumeMusic++;
    }

    /// <summary>
    /// Clamps at 0.
    /// </summary>
    private void MusicVolumeDown() {
        if (Settings.VolumeMusic > 0)
            Settings.VolumeMusic--;
    }

    private void ScrollSensitivityUp() {
        if (Settings.ScrollSensitivity < 5)
            Settings.ScrollSensitivity++;
    }

    private void ScrollSensitivityDown() {
        if (Settings.ScrollSensitivity > 0)
            Settings.ScrollSensitivity--;
    }

    /// <summary>
    /// After the flag flips, the tooltip for the old state is killed and the one for the new state
    /// is reset. Both are looked up by key, so the current layout must define VibrateEnabled and
    /// VibrateDisabled.
    /// </summary>
    private void ToggleVibration() {
        Settings.Vibrate = !Settings.Vibrate;
        
        if (Settings.Vibrate) {
            this.CurrentLayout.ToolTips["VibrateDisabled"].Kill();
            this.CurrentLayout.ToolTips["VibrateEnabled"].Reset();
        }
        else {
            this.CurrentLayout.ToolTips["VibrateEnabled"].Kill();
            this.CurrentLayout.ToolTips["VibrateDisabled"].Reset();
        }
    }

    /// <summary>
    /// Follows the same pattern as ToggleVibration, using the SFXEnabled and SFXDisabled tooltips
    /// of the current layout.
    /// </summary>
    private void ToggleSFX() {
        Settings.EnableSoundEffects = !Settings.EnableSoundEffects;

        if (Settings.EnableSoundEffects) {
            this.CurrentLayout.ToolTips["SFXDisabled"].Kill();
            this.CurrentLayout.ToolTips["SFXEnabled"].Reset();
        }
        else {
            this.CurrentLayout.ToolTips["SFXEnabled"].Kill();
            this.CurrentLayout.ToolTips["SFXDisabled"].Reset();
        }
    }

    /// <summary>
    /// Only fires the current layout's ResetCampaign transition. No campaign data or settings
    /// change here.
    /// </summary>
    private void ResetCampaign() {
        this.CurrentLayout.TriggerTransition("ResetCampaign");
    }

    /// <summary>
    /// Any layout hosting this screen must request no ads, otherwise this throws before the base
    /// layout update runs.
    /// </summary>
    public override void UpdateLayout(bool ads) {
        if (ads)
            throw new InvalidOperationException("Cannot show ads on settings screen");

        base.UpdateLayout(ads);
    }
}
