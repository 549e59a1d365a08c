/*
 * Drives each animation component through EngineHost time steps and checks the values it writes at
 * known phases. Anim<T> makes the component and fills its private AnimationCurve fields by
 * reflection, so each test chooses which curves ramp and which stay flat. Set then writes further
 * private fields. Each test makes its objects, sets fields, advances time and then asserts, and
 * the later assertions depend on the time already advanced.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AnimationTests : EngineTest
    {
        /// <summary>
        /// Both keys have in and out tangents of 1, so the curve is the straight line from (0,0) to
        /// (1,1). At time 0.5 it evaluates to 0.5.
        /// </summary>
        static AnimationCurve Linear()
        {
            return new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
        }

        // Curves named are linear 0..1, the others flat 0 (or 1 for "velocityZ").
        static T Anim<T>(params string[] curves) where T : BaseAnimation
        {
            T anim = Make<T>();
            // Only non-public instance fields declared on T itself are visited, so a curve field
            // that is public is never replaced here.
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (f.FieldType == typeof(AnimationCurve))
                {
                    // A named curve becomes Linear. Every other curve is a single-key constant, 1
                    // for velocityZ and 0 otherwise. For example, Anim<VelocityAnimation>() moves
                    // only along z.
                    f.SetValue(anim, Array.IndexOf(curves, f.Name) >= 0 ? Linear() : new AnimationCurve(new Keyframe(0, f.Name == "velocityZ" ? 1 : 0)));
                }
            }
            return anim;
        }

        [Fact]
        public void AnimationsSetTheirPropertiesByPhaseAndHideWhenDone()
        {
            // maxAlpha scales the linear alpha curve. At phase 0.5 the alpha is 0.5 × 0.8 = 0.4,
            // which is the first value checked.
            var group = Set(Anim<CanvasGroupAlphaAnimation>("alphaCurve"), "maxAlpha", 0.8f);
            CanvasGroup canvasGroup = group.gameObject.AddComponent<CanvasGroup>();
            group.gameObject.AddComponent<DeactivateOnAnimatonEnd>();
            var position = Set(Anim<CanvasPositionAnimation>("xPosition"), "xAnimation", true);
            var image = Anim<ImageAlphaAnimation>("alphaCurve").gameObject.AddComponent<Image>();
            // ratio scales the rotationZ curve: 0.5 × 90 = 45 degrees about z.
            var rotation = Set(Anim<RotationAnimation>("rotationZ"), "ratio", 90f);
            var tint = Anim<TextTransformationShaderColorAnimation>("alphaCurve").gameObject.AddComponent<TextTransformationShaderHelper>();
            // No curve is named, so only the constant velocityZ of 1 remains. After half a second,
            // speed 6 × 1 × 0.5 s gives z = 3.
            var velocity = Set(Anim<VelocityAnimation>(), "speed", 6f);
            var lights = Anim<PoliceLights>("alphaCurve");
            MeshRenderer blue = Make<MeshRenderer>("Blue"), red = Make<MeshRenderer>("Red");
            // Each renderer gets a child Light, and the lights are checked through their parent's
            // light group.
            Light blueLight = Make<Light>("L", true, blue.transform), redLight = Make<Light>("L", true, red.transform);
            Set(Set(lights, "blueLights", new[] { blue }), "redLights", new[] { red });

            // Half a second is phase 0.5 for every one-second curve built above.
            EngineHost.Advance(0.5f);

            Assert.Equal(0.4f, canvasGroup.alpha, 2);
            Assert.Equal(960f, position.transform.position.x, 0);
            Assert.Equal(0.5f, image.color.a, 2);
            Assert.Equal(45f, rotation.transform.localRotation.eulerAngles.z, 0);
            Assert.Equal(0.5f, tint.TintColor.a, 2);
            Assert.Equal(3f, velocity.transform.position.z, 1);
            Assert.Equal(0.75f, blue.transform.localScale.x, 2);
            Assert.Equal(1f, blueLight.intensity, 1);
            Assert.Equal(2f, redLight.intensity, 1);
            Assert.True(group.gameObject.activeInHierarchy);

            // A further 0.6 s passes phase 1. The one-shot group then ends and is deactivated,
            // with alpha held at the curve end of 1 × 0.8.
            EngineHost.Advance(0.6f);
            Assert.False(group.gameObject.activeInHierarchy);
            Assert.Equal(0.8f, canvasGroup.alpha, 3);
        }

        // A one-shot run ends once at phase 1 and replays on re-enable; a loop wraps and never ends.
        [Fact]
        public void OneShotEndsOnceAndReplays_LoopWrapsWithoutEnd()
        {
            var once = Anim<CanvasGroupAlphaAnimation>("alphaCurve");
            var loop = Set(Anim<CanvasGroupAlphaAnimation>("alphaCurve"), "loop", true);
            CanvasGroup onceGroup = once.gameObject.AddComponent<CanvasGroup>(), loopGroup = loop.gameObject.AddComponent<CanvasGroup>();
            int onceEnds = 0, loopEnds = 0;
            once.OnAnimationEnd += () => onceEnds++;
            loop.OnAnimationEnd += () => loopEnds++;

            // After 2.25 s the one-shot has ended exactly once and holds alpha 1. The looping copy
            // has wrapped twice, stands at phase 0.25 and has raised no end event.
            EngineHost.Advance(2.25f);
            Assert.Equal(1, onceEnds);
            Assert.Equal(1f, onceGroup.alpha);
            Assert.Equal(0, loopEnds);
            Assert.Equal(0.25f, loopGroup.alpha, 1);

            // Toggling the object off and on restarts the one-shot at phase 0 (alpha 0), so it can
            // run and end a second time.
            once.gameObject.SetActive(false);
            once.gameObject.SetActive(true);
            Assert.Equal(0f, onceGroup.alpha);
            EngineHost.Advance(1.1f);
            Assert.Equal(2, onceEnds);
        }

        [Fact]
        public void ConfettiBurstFallsAndIsReplacedOnReenable()
        {
            Canvas canvas = Make<Canvas>();
            canvas.transform.localScale = new Vector3(2, 2, 2);
            ConfettiAnimation confetti = Make<ConfettiAnimation>("Confetti", false, canvas.transform);
            // SpawnRect is a private nested type, so it is created and its four Transform corner
            // fields are filled through reflection.
            Type rectType = typeof(ConfettiAnimation).GetNestedType("SpawnRect", BindingFlags.NonPublic);
            object rect = Activator.CreateInstance(rectType);
            foreach (string corner in new[] { "leftPointUp", "leftPointDown", "rightPointUp", "rightPointDown" })
            {
                var point = new GameObject(corner).transform;
                // The left corners sit at x 0 and the right at x 100; the Up corners sit at y 50
                // and the Down at y 40. Every piece must therefore spawn within x 0..100 and y
                // 40..50.
                point.position = new Vector3(corner.StartsWith("left") ? 0 : 100, corner.EndsWith("Up") ? 50 : 40, 0);
                rectType.GetField(corner).SetValue(rect, point);
            }
            // spawnRects needs an array of the nested type itself, so a typed one-element array is
            // built instead of an object[].
            Array rects = Array.CreateInstance(rectType, 1);
            rects.SetValue(rect, 0);
            Set(confetti, "spawnRects", rects);
            Set(confetti, "prefabs", new[] { Make<Image>("Piece").gameObject });
            Set(confetti, "colors", new[] { new Color(1, 0, 0, 1) });
            Set(Set(confetti, "ammount", 10), "angleRange", 60f);
            // The object was made inactive, so the burst runs on enable only after all its fields
            // are in place.
            confetti.gameObject.SetActive(true);

            Transform t = confetti.transform;
            Assert.Equal(10, t.childCount);
            for (int i = 0; i < 10; i++)
            {
                Vector3 p = t.GetChild(i).position;
                Assert.InRange(p.x, 0, 100);
                Assert.InRange(p.y, 40, 50);
                Assert.Equal(new Color(1, 0, 0, 1), t.GetChild(i).GetComponent<Image>().color);
            }
            // Twenty seconds is enough for every piece to fall below y 0.
            EngineHost.Advance(20f);
            for (int i = 0; i < 10; i++)
            {
                Assert.True(t.GetChild(i).position.y < 0);
            }

            // Re-enabling replaces the burst instead of adding to it: the child count stays at 10,
            // and after one frame the first piece is back near the spawn band.
            confetti.gameObject.SetActive(false);
            confetti.gameObject.SetActive(true);
            Frames(1);
            Assert.Equal(10, t.childCount);
            Assert.InRange(t.GetChild(0).position.y, 30, 70);
        }
    }
}
