/*
 * These tests cover the UDebug logger and viewer and the UI helper components, which are built in
 * code on the loading scene. Build makes canvases and children and fills serialized fields.
 * Helper<T> adds a state-transition helper with fixed colours, so each state maps to a known
 * colour. The tests drive pointer events, clicks and frame waits, then check graphic and shadow
 * colours, checkbox callbacks, log texts, and which pixels a raycast mask accepts.
 */
using System;
using System.Collections.Generic;
using UDebug;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// UDebug and the UI controls that scenes carry, built in the test as a scene would hold them.
/// </summary>
public class UiControlsTests
{
    #region UDebug

    [Fact]
    public void GameLogsReachTheCallbackAndPrintWithoutAViewer()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_MAIN_MENU))
        {
            // Format arguments are applied, warnings and errors get prefixes, and each log becomes
            // its own output line in call order.
            GameController.Instance.LogNormal("Bet {0} on {1}", 5, "Red");
            GameController.Instance.LogWarning("Low balance");
            GameController.Instance.LogError("No {0}", "wheel");
            run.Run("wait 1");

            string nl = Environment.NewLine;
            Assert.Contains("Bet 5 on Red" + nl + "Warning: Low balance" + nl + "Error: No wheel" + nl, run.Output);
            // With the viewer inactive, logging builds no UI children and creates no event system.
            Assert.Equal(0, UIDebug.Instance.transform.childCount);
            Assert.Null(run.Find("EventSystem - Created by UIDebug"));
        }
    }

    [Fact]
    public void ViewerBuildsItselfShowsColouredLogsAndClears()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_LOADING))
        {
            // IsActive is static, so the finally block resets it and later tests start without the
            // viewer.
            UIDebug.IsActive = true;
            try
            {
                UIDebug debug = UIDebug.Instance;
                debug.AddTag("bet", Color.cyan);
                run.Run("wait 0.5");
                // Turning the viewer on creates its own event system. The debug panel only appears
                // after the on/off toggle is clicked.
                GameObject eventSystem = run.Find("EventSystem - Created by UIDebug");
                Assert.NotNull(eventSystem);
                Assert.Null(run.Find("Panel - Debug View"));

                run.Run("click Toggle - OnOff");
                Transform panel = run.Find("UDebug.UIDebug/Panel - Debug View").transform;
                Assert.Equal(debug.TOGGLE_ON_COLOR, run.Find("Toggle - OnOff").GetComponent<Image>().color);
                foreach (string part in new[] { "Scrollbar - Vertical", "Scrollbar - Horizontal", "Panel - Logs/Holder - Logs", "Button - Clear Logs" })
                {
                    Assert.NotNull(panel.Find(part));
                }

                // The viewer instance survives a scene load. The old event system is destroyed
                // with its scene, and a new one is created.
                SceneManager.LoadScene(ConfigManager.SCENE_LOADING);
                run.Run("wait 0.1");
                Assert.Same(debug, UIDebug.Instance);
                Assert.True(eventSystem == null);
                Assert.NotNull(run.Find("EventSystem - Created by UIDebug"));

                debug.InsertLog("bet", "{0} on {1}", 5, "Red");
                debug.InsertLog("odd", "none");
                run.Run("wait 0.1");
                Text first = run.Find("Holder - Logs/Text - Logs 1").GetComponent<Text>();
                // Each line is "[tag]:message" wrapped in the tag's colour as RGBA hex. Registered
                // "bet" is cyan; unregistered "odd" is white. Every line ends with "\n".
                Assert.Equal("<color=#00FFFFFF>[bet]:5 on Red</color>\n<color=#FFFFFFFF>[odd]:none</color>\n", first.text);

                // A message of the maximum length fills the first text, so "next" starts a second
                // text. SetTextSize then applies to both texts.
                debug.InsertLog("bet", new string('x', UIDebug.MAX_CHARACTERS_LENGTH_FOR_TEXT));
                debug.InsertLog("bet", "next");
                debug.SetTextSize(20);
                run.Run("wait 0.1");
                Text second = run.Find("Holder - Logs/Text - Logs 2").GetComponent<Text>();
                Assert.EndsWith("x</color>", first.text);
                Assert.Equal("<color=#00FFFFFF>[bet]:next</color>\n", second.text);
                Assert.Equal(new[] { 20, 20 }, new[] { first.fontSize, second.fontSize });

                // Clear removes every log text. Toggling off removes the panel and shows the off
                // colour.
                run.Run("click Button - Clear Logs", "wait 0.1");
                Assert.Equal(0, run.Find("Holder - Logs").transform.childCount);
                run.Run("click Toggle - OnOff");
                Assert.Null(run.Find("Panel - Debug View"));
                Assert.Equal(debug.TOGGLE_OFF_COLOR, run.Find("Toggle - OnOff").GetComponent<Image>().color);
            }
            finally
            {
                UIDebug.IsActive = false;
            }
        }
    }

    #endregion

    #region UI Controls

    [Fact]
    public void StateTransitionHelpersColourGraphicsAndShadowsByState()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_LOADING))
        {
            GameObject canvas = Build.Canvas("Canvas");
            Button button = Build.Child<Button>(canvas.transform, "btnBet");
            Image image = button.GetComponent<Image>();
            Text label = button.GetComponentInChildren<Text>();
            Shadow shadow = button.gameObject.AddComponent<Shadow>();
            Helper<UIStateTransitionHelper>(button, new MaskableGraphic[] { image, label }, new[] { shadow });
            PointerEventData pointer = new PointerEventData(null);
            UIStateTransitionHelper helper = button.GetComponent<UIStateTransitionHelper>();
            Action<Color, Color> expect = (color_, shadowColor_) =>
            {
                Assert.Equal(new[] { color_, color_, shadowColor_ }, new[] { image.color, label.color, shadow.effectColor });
            };

            // Each pointer state sets both graphics to one colour and the shadow to its matching
            // colour. Pressed falls back to highlighted on release, and highlighted falls back to
            // normal on exit.
            expect(Color.white, Color.black);
            helper.OnPointerEnter(pointer);
            expect(Color.yellow, Color.cyan);
            helper.OnPointerDown(pointer);
            expect(Color.red, Color.green);
            helper.OnPointerUp(pointer);
            expect(Color.yellow, Color.cyan);
            helper.OnPointerExit(pointer);
            expect(Color.white, Color.black);
            // A change to interactable takes effect after a frame. While disabled, pointer enter
            // keeps the gray and clear disabled colours.
            button.interactable = false;
            run.Run("wait 0");
            helper.OnPointerEnter(pointer);
            expect(Color.gray, Color.clear);
            button.interactable = true;
            run.Run("wait 0");
            expect(Color.white, Color.black);

            Toggle toggle = Build.Child<Toggle>(canvas.transform, "tgRed");
            toggle.isOn = true;
            Image toggleImage = toggle.GetComponent<Image>();
            Helper<UIToggleStateTransitionHelper>(toggle, new MaskableGraphic[] { toggleImage }, null);
            UIToggleStateTransitionHelper toggleHelper = toggle.GetComponent<UIToggleStateTransitionHelper>();
            // A toggle that is on shows the pressed colour, and pointer exit keeps it. Turning it
            // off shows normal, enter shows highlighted, and turning it on again shows red.
            Assert.Equal(Color.red, toggleImage.color);
            toggleHelper.OnPointerExit(pointer);
            Assert.Equal(Color.red, toggleImage.color);
            run.Run("click tgRed");
            Assert.Equal(Color.white, toggleImage.color);
            toggleHelper.OnPointerEnter(pointer);
            Assert.Equal(Color.yellow, toggleImage.color);
            run.Run("click tgRed");
            Assert.Equal(Color.red, toggleImage.color);
            // Turned off from code while not interactable, it shows off once interactable again
            toggle.interactable = false;
            run.Run("wait 0");
            toggle.isOn = false;
            toggle.interactable = true;
            run.Run("wait 0");
            Assert.Equal(Color.white, toggleImage.color);
            // Enabled while on and not interactable, it shows disabled, and on once interactable
            toggle.gameObject.SetActive(false);
            toggle.isOn = true;
            toggle.interactable = false;
            toggle.gameObject.SetActive(true);
            Assert.Equal(Color.gray, toggleImage.color);
            toggle.interactable = true;
            run.Run("wait 0");
            Assert.Equal(Color.red, toggleImage.color);
        }
    }

    [Fact]
    public void ColorCheckBoxColoursItsImagesAndCallsBackOnToggle()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_LOADING))
        {
            GameObject box = Build.Child(Build.Canvas("Canvas").transform, "cbRed");
            // The object stays inactive while the component is added and filled, so the component
            // is only enabled once its fields are set.
            box.SetActive(false);
            ColorCheckBox checkBox = box.AddComponent<ColorCheckBox>();
            Build.Fill(checkBox);
            box.SetActive(true);
            List<(Color, bool)> calls = new List<(Color, bool)>();
            checkBox.onCheckboxChangedCallback = (color_, isOn_) => calls.Add((color_, isOn_));

            checkBox.SetColor(Color.red);
            Assert.Equal(Color.red, run.Find("cbRed/imgBackground").GetComponent<Image>().color);
            Assert.Equal(Color.red, run.Find("cbRed/imgForeground").GetComponent<Image>().color);
            // Two clicks call back on and then off, each time with the box's colour.
            run.Run("click cbRed/toggle", "click cbRed/toggle");
            Assert.Equal(new[] { (Color.red, true), (Color.red, false) }, calls);
        }
    }

    [Fact]
    public void RaycastMaskHitsOpaquePixelsOnlyAndRemovesItselfOnUnreadableTexture()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_LOADING))
        {
            // A 10 x 10 sprite, opaque in its 2-pixel left and right borders only, on a 100 x 100 image at the screen's centre.
            Texture2D texture = new Texture2D(10, 10);
            for (int x = 0; x < 10; x++)
            {
                for (int y = 0; y < 10; y++)
                {
                    // Only columns 0, 1, 8 and 9 are opaque; every other column has alpha 0.
                    texture.SetPixel(x, y, new Color(1, 1, 1, x < 2 || x > 7 ? 1 : 0));
                }
            }
            GameObject wheel = Build.Child(Build.Canvas("Canvas").transform, "wheel").AddComponent<RaycastMask>().gameObject;
            Image image = wheel.GetComponent<Image>();
            // At 100 pixels per unit the 10-pixel sprite sits on a 100-unit image, so each texel
            // covers 10 units. The border holds 2 texels on the left and right.
            image.sprite = Sprite.Create(texture, new Rect(0, 0, 10, 10), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.FullRect, new Vector4(2, 0, 2, 0));
            run.Run("wait 0");
            RaycastMask mask = wheel.GetComponent<RaycastMask>();

            // x = 568 is the image centre, texel 5, which is transparent. x = 613 is 45 units
            // right of centre, local 95, texel 9, which is opaque.
            Assert.False(mask.IsRaycastLocationValid(new Vector2(568, 320), null));
            Assert.True(mask.IsRaycastLocationValid(new Vector2(613, 320), null));
            // When sliced, the 2-texel right border stays 2 units wide at local 98–100 (screen
            // 616–618). x = 613 now falls in the stretched transparent centre, while 617 hits the
            // opaque border.
            image.type = Image.Type.Sliced;
            Assert.False(mask.IsRaycastLocationValid(new Vector2(613, 320), null));
            Assert.True(mask.IsRaycastLocationValid(new Vector2(617, 320), null));

            // The Blank sprite's texture can't be read, so the test returns false. On the next
            // frame the mask logs an error and removes itself, leaving the Image in place.
            image.sprite = Resources.Load<Sprite>("Blank");
            Assert.False(mask.IsRaycastLocationValid(new Vector2(568, 320), null));
            run.Run("wait 0");
            Assert.Contains("Error: Mask texture not readable", run.Output);
            Assert.Null(wheel.GetComponent<RaycastMask>());
            Assert.NotNull(wheel.GetComponent<Image>());
        }
    }

    #endregion

    #region Helpers

    private static void Helper<T>(Selectable target_, MaskableGraphic[] graphics_, Shadow[] shadows_) where T : UIStateTransitionHelper
    {
        // The object stays inactive while the helper is added and its private serialized fields
        // are written by name. It is reactivated only after every colour is in place. shadows_ may
        // be null, as in the toggle case.
        target_.gameObject.SetActive(false);
        T helper = target_.gameObject.AddComponent<T>();
        Build.Set(helper, "_graphicList", graphics_);
        Build.Set(helper, "_shadowOutlineList", shadows_);
        Build.Set(helper, "_highlightedColor", Color.yellow);
        Build.Set(helper, "_pressedColor", Color.red);
        Build.Set(helper, "_disabledColor", Color.gray);
        Build.Set(helper, "_normalShadowOutlineColor", Color.black);
        Build.Set(helper, "_highlightedShadowOutlineColor", Color.cyan);
        Build.Set(helper, "_pressedShadowOutlineColor", Color.green);
        Build.Set(helper, "_disabledShadowOutlineColor", Color.clear);
        target_.gameObject.SetActive(true);
    }

    #endregion
}
