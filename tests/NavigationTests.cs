/*
 * Tests menu focus navigation and gamepad input by running the engine frame by frame. Each
 * navigation test builds Scope objects whose child 0 is a focus marker and wires their neighbours
 * by reflection. Start then creates the NavigationController and TVDetector and runs one frame.
 * Keys, buttons and axis values are fed in through EngineHost, and frames are stepped before
 * asserting which marker is active. The constructor forces the TV flag and clears the detector's
 * static state, and Dispose restores it. Pads builds a PadController for given joystick names, and
 * its tests check edges, dead zones, any-pad sums and per-model mappings.
 */
using System;
using MenuNavigation;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class NavigationTests : EngineTest, IDisposable
    {
        /// <summary>
        /// Assigned only in Start, so navigation tests call Start before Activate.
        /// </summary>
        NavigationController nav;

        /// <summary>
        /// Runs before every test. It sets the TV flag so markers are kept, and clears the
        /// detector's static WasChecked flag and its non-public static OnTVCheck field so neither
        /// carries state from an earlier test.
        /// </summary>
        public NavigationTests()
        {
            PlatformRecognition.IsTV = true;
            TVDetector.WasChecked = false;
            // GetField returns null if the field is renamed or stops being static and non-public,
            // and this line then throws NullReferenceException.
            typeof(TVDetector).GetField("OnTVCheck", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        }

        /// <summary>
        /// Restores the static flags so later tests start off TV. The unqualified Dispose() call
        /// cannot reach this explicit implementation, so it binds to the Dispose inherited from
        /// EngineTest.
        /// </summary>
        void IDisposable.Dispose()
        {
            PlatformRecognition.IsTV = false;
            TVDetector.WasChecked = false;
            Dispose();
        }

        // An element with its focus marker as child 0; roots are built inactive and woken by Start.
        static Scope El(string name, Scope parent = null, bool isDefault = false, bool popup = false)
        {
            // The second argument to Make is p != null, so a child is built active and a root
            // inactive.
            Transform p = parent == null ? null : parent.transform;
            Scope s = popup ? Make<PopupScope>(name, p != null, p) : Make<Scope>(name, p != null, p);
            s.isDefault = isDefault;
            var marker = new GameObject(name + "Focus");
            // The marker starts hidden, so Lit reads false until navigation turns it on.
            marker.SetActive(false);
            marker.transform.SetParent(s.transform, false);
            // The empty navigationV2 array gives the element no analog labels until a test
            // replaces it.
            Set(s, "focusObjects", new[] { marker });
            return Set(s, "navigationV2", new NavigationLabel[0]);
        }

        static void Right(Scope from, Scope to)
        {
            // This replaces the whole Navigation value, so only Right is set, and a second call on
            // the same scope keeps only the last target.
            Set(from, "navigation", new Navigation { Right = to });
        }

        /// <summary>
        /// The order is controller, then waking the roots, then TVDetector, then one frame, so
        /// detection has had a frame to act before any assertion.
        /// </summary>
        void Start(params Scope[] roots)
        {
            nav = Make<NavigationController>();
            foreach (Scope root in roots)
            {
                root.gameObject.SetActive(true);
            }
            Make<TVDetector>();
            Frames(1);
        }

        static bool Lit(Scope s)
        {
            // Uses activeInHierarchy, so a marker under an inactive scope reads as unlit even if
            // its own flag is on.
            return s.transform.GetChild(0).gameObject.activeInHierarchy;
        }

        static void Press(KeyCode key)
        {
            // One frame is stepped after the key so the controller sees it before the caller
            // asserts.
            EngineHost.PressKey(key);
            Frames(1);
        }

        static PadController Pads(params string[] names)
        {
            // Joystick names must be set before the PadController is made and its first frame
            // runs.
            EngineHost.SetJoystickNames(names);
            var pads = Make<PadController>();
            Frames(1);
            return pads;
        }

        [Fact]
        public void ArrowMovesFocusToNeighbourWithMarkersOnTV()
        {
            Scope menu = El("Menu"), play = El("Play", menu, true), options = El("Options", menu);
            Right(play, options);
            Start(menu);

            // Activating a scope focuses its default child, not the scope, so the scope's own
            // marker stays off.
            nav.Activate(menu);
            Assert.True(Lit(play));
            Assert.False(Lit(menu));
            Press(KeyCode.RightArrow);
            Assert.True(Lit(options));
            Assert.False(Lit(play));
        }

        [Fact]
        public void PadDpadBubblesToScopeNeighbourUnlessScopeBlocks()
        {
            Scope menu = El("Menu"), play = El("Play", menu, true), options = El("Options", menu);
            Scope side = El("Side"), shop = El("Shop", side, true);
            Right(play, options);
            // Options has no right neighbour, so a right press from it bubbles to Menu, whose
            // right neighbour Side hands focus to its default Shop.
            Right(menu, side);
            Pads("Xbox");
            Start(menu, side);

            nav.Activate(options);
            // Holding this axis at 1 for two frames and then releasing it acts as one rightward
            // press from pad 1.
            EngineHost.SetAxis("1_5th axis", 1);
            Frames(2);
            EngineHost.SetAxis("1_5th axis", 0);
            Assert.True(Lit(shop));
            Assert.False(Lit(options));
            // Neither Shop nor Side has a right neighbour, so another press leaves focus on Shop.
            Press(KeyCode.RightArrow);
            Assert.True(Lit(shop));

            // With blockScopesHierarchy on Menu, the press from Options no longer leaves Menu, and
            // focus stays on Options.
            Set(menu, "blockScopesHierarchy", true);
            nav.Activate(options);
            Press(KeyCode.RightArrow);
            Assert.True(Lit(options));
            Assert.False(Lit(shop));
        }

        // The popup holds the focus; on close the scope below gets back its own last element.
        [Fact]
        public void PopupKeepsFocusAndGivesItBackOnClose()
        {
            Scope menu = El("Menu"), play = El("Play", menu, true), options = El("Options", menu);
            Scope popup = El("Popup", popup: true), yes = El("Yes", popup, true), no = El("No", popup);
            // Menu is named as the scope that gets focus back. It remembers Options as its last
            // element rather than its default Play.
            Set(popup, "scopeToGetFocusBackOnDisable", menu);
            Right(play, options);
            Right(yes, no);
            Start(menu);

            nav.Activate(options);
            // Opening the popup takes focus to its default Yes.
            popup.gameObject.SetActive(true);
            Assert.True(Lit(yes));
            Assert.False(Lit(options));
            // Yes has no left neighbour, and the press does not escape the popup to reach Menu's
            // elements.
            Press(KeyCode.LeftArrow);
            Assert.True(Lit(yes));
            Assert.False(Lit(options));
            Press(KeyCode.RightArrow);
            Assert.True(Lit(no));

            popup.gameObject.SetActive(false);
            Assert.True(Lit(options));
        }

        // The left stick (raw Y negative up) moves once per push into the element labelled for its sector; a sector
        // with no label bubbles to the scope, whose digital neighbour takes it.
        [Fact]
        public void StickPushFollowsAnalogLabelsOrBubblesToScope()
        {
            // The root is marked default, so Start's frame focuses Play without any Activate call.
            Scope menu = El("Menu", isDefault: true), play = El("Play", menu, true), garage = El("Garage", menu);
            Scope settings = El("Settings", menu), bar = El("Bar"), coins = El("Coins", bar, true);
            Set(play, "navigationV2", new[] { new NavigationLabel { direction = NavigationDirectionV2.NE, element = garage } });
            Set(garage, "navigationV2", new[] { new NavigationLabel { direction = NavigationDirectionV2.NE, element = settings } });
            // Menu's up neighbour is the Bar root, used when a stick sector has no label.
            Set(menu, "navigation", new Navigation { Up = bar });
            Pads("Xbox");
            Start(menu, bar);
            Assert.True(Lit(play));

            // Trace: (0.6, -0.6) points up and right, sector NE, so Play moves to Garage. (0, 0)
            // recentres without moving and re-arms the stick. A second NE push moves Garage to
            // Settings. (0, -0.9) points straight up, Settings has no label for it, so it bubbles
            // to Menu, and Bar gives focus to Coins.
            foreach (var (x, y, focused) in new[] { (0.6f, -0.6f, garage), (0f, 0f, garage), (0.6f, -0.6f, settings), (0f, 0f, settings), (0f, -0.9f, coins) })
            {
                EngineHost.SetAxis("1_X axis", x);
                EngineHost.SetAxis("1_Y axis", y);
                Frames(2);
                Assert.True(Lit(focused), focused.name);
            }
            Assert.False(Lit(settings));
        }

        // Off TV, detection removes the markers; elements made after it keep them hidden.
        [Fact]
        public void FocusMarkersOnlyOnTV()
        {
            // Cleared before Start, so the detection in Start's frame runs off TV.
            PlatformRecognition.IsTV = false;
            Scope menu = El("Menu"), play = El("Play", menu, true);
            Start(menu);
            // Detection removed Play's marker, so its child count drops from 1 to 0.
            Assert.Equal(0, play.transform.childCount);

            Scope late = El("Late");
            late.gameObject.SetActive(true);
            nav.Activate(late);
            // Late was made after detection, so its marker is kept as a child but stays hidden
            // when activated.
            Assert.Equal(1, late.transform.childCount);
            Assert.False(Lit(late));
        }

        [Fact]
        public void PadReportsButtonsAndSticksOfAKnownPad()
        {
            var pads = Pads("XBOX 360 For Windows");
            // Joystick 1 is queried as pad index 0.
            EngineHost.SetButton("joystick 1 button 0", true);
            EngineHost.SetAxis("1_X axis", 0.5f);
            // With this pad name, the 10th axis is read as the right trigger. The theory below
            // shows other names read it from the 12th.
            EngineHost.SetAxis("1_10th axis", 0.7f);
            Frames(1);

            Assert.True(pads.isDown(0, ControllerButtons.BUTA));
            Assert.False(pads.isDown(0, ControllerButtons.BUTB));
            Assert.Equal(0.5f, pads.getAnalog(0, ControllerAnalogs.LEFTX));
            Assert.Equal(0.7f, pads.getAnalog(0, ControllerAnalogs.RIGHTTRIGGER));
        }

        [Fact]
        public void PressAndReleaseAreOneFrameEdgesPerPadAndAnyPad()
        {
            // Two pads. Joystick 2 is queried as index 1, and the overloads without an index cover
            // any pad.
            var pads = Pads("Xbox", "Xbox");
            EngineHost.SetButton("joystick 2 button 0", true);
            Frames(1);
            Assert.True(pads.isPressed(1, ControllerButtons.BUTA));
            Assert.True(pads.isPressed(ControllerButtons.BUTA));
            Assert.False(pads.isPressed(0, ControllerButtons.BUTA));
            // After a second frame with the button still held, the press edge is gone while isDown
            // stays true.
            Frames(1);
            Assert.False(pads.isPressed(ControllerButtons.BUTA));
            Assert.True(pads.isDown(ControllerButtons.BUTA));
            Assert.False(pads.isReleased(ControllerButtons.BUTA));

            EngineHost.SetButton("joystick 2 button 0", false);
            // The release edge also lasts one frame and is reported both for pad 1 and for any
            // pad.
            Frames(1);
            Assert.True(pads.isReleased(1, ControllerButtons.BUTA));
            Assert.True(pads.isReleased(ControllerButtons.BUTA));
            Assert.False(pads.isDown(ControllerButtons.BUTA));
            Frames(1);
            Assert.False(pads.isReleased(ControllerButtons.BUTA));
        }

        // Sticks under 0.05 read 0, triggers are not filtered; the any-pad value is the sum clamped to [-1, 1].
        [Fact]
        public void DeadZoneOnSticksAndAnyPadSumClamped()
        {
            // Trace: LEFTX 0.04 is under 0.05, so it reads 0. LEFTY -0.06 is over it and is kept.
            // The 9th axis, 0.03, is the left trigger and is not filtered. RIGHTX across pads is
            // -0.7 + -0.6 = -1.3, clamped to -1. RIGHTY is 0.2 + 0.3 = 0.5, compared to 3 decimals
            // because the float sum need not be exact.
            var pads = Pads("Xbox", "Xbox");
            EngineHost.SetAxis("1_X axis", 0.04f);
            EngineHost.SetAxis("1_Y axis", -0.06f);
            EngineHost.SetAxis("1_9th axis", 0.03f);
            EngineHost.SetAxis("1_3rd axis", -0.7f);
            EngineHost.SetAxis("2_3rd axis", -0.6f);
            EngineHost.SetAxis("1_4th axis", 0.2f);
            EngineHost.SetAxis("2_4th axis", 0.3f);
            Frames(1);

            Assert.Equal(0f, pads.getAnalog(0, ControllerAnalogs.LEFTX));
            Assert.Equal(-0.06f, pads.getAnalog(0, ControllerAnalogs.LEFTY));
            Assert.Equal(0.03f, pads.getAnalog(0, ControllerAnalogs.LEFTTRIGGER));
            Assert.Equal(-1f, pads.getAnalog(ControllerAnalogs.RIGHTX));
            Assert.Equal(0.5f, pads.getAnalog(ControllerAnalogs.RIGHTY), 3);
        }

        /// <summary>
        /// Each name picks a layout with its own X button and right-trigger axis. An unrecognised
        /// name still gets a layout, with X on button 4.
        /// </summary>
        [Theory]
        [InlineData("XBOX 360 For Windows", 2, "10th")]
        [InlineData("NVIDIA Controller v01", 7, "12th")]
        [InlineData("Unknown Pad", 4, "12th")]
        public void PadModelFromJoystickNameMapsButtonsAndTriggers(string name, int xButton, string triggerAxis)
        {
            var pads = Pads(name);
            EngineHost.SetButton("joystick 1 button " + xButton, true);
            EngineHost.SetAxis("1_" + triggerAxis + " axis", 0.5f);
            Frames(1);

            Assert.True(pads.isDown(0, ControllerButtons.BUTX));
            Assert.Equal(0.5f, pads.getAnalog(0, ControllerAnalogs.RIGHTTRIGGER));
        }
    }
}
