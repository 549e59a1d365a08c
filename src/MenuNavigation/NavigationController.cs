using UnityEngine;

namespace MenuNavigation
{
    /// <summary>
    /// Keeps the focused navigation element and moves the focus on arrow keys or a pad's d-pad, or
    /// by compass sector once per push of a pad's left stick.
    /// </summary>
    public class NavigationController : Singleton<NavigationController>
    {
        private const float StickThreshold = 0.5f;

        private NavigationElement current;
        private bool stickPushed;

        void Update()
        {
            if (current == null)
            {
                return;
            }

            NavigationDirection direction = ReadDirection();
            NavigationDirectionV2 sector = ReadStickSector();
            if (direction != NavigationDirection.None)
            {
                current.PerformNavigation(new NavigationInfo { Direction = direction });
            }
            else if (sector != NavigationDirectionV2.None)
            {
                current.PerformNavigation(new NavigationInfoV2 { Direction = sector });
            }
        }

        /// <summary>
        /// Moves the focus from the current element to the given one, which its scope remembers.
        /// </summary>
        public void Activate(NavigationElement element)
        {
            if (current != null)
            {
                current.Deactivate();
            }
            current = element;

            Scope scope = element.GetScope();
            if (scope != null)
            {
                scope.SetLastElement(element);
            }

            element.Activate();
        }

        private NavigationDirection ReadDirection()
        {
            if (IsPressed(KeyCode.LeftArrow, ControllerButtons.LEFT))
            {
                return NavigationDirection.Left;
            }
            if (IsPressed(KeyCode.UpArrow, ControllerButtons.UP))
            {
                return NavigationDirection.Up;
            }
            if (IsPressed(KeyCode.RightArrow, ControllerButtons.RIGHT))
            {
                return NavigationDirection.Right;
            }
            if (IsPressed(KeyCode.DownArrow, ControllerButtons.DOWN))
            {
                return NavigationDirection.Down;
            }
            return NavigationDirection.None;
        }

        // The sector the left stick was just pushed into, else None.
        private NavigationDirectionV2 ReadStickSector()
        {
            if (PadController.Instance == null)
            {
                return NavigationDirectionV2.None;
            }
            float x = PadController.Instance.getAnalog(ControllerAnalogs.LEFTX);
            // The raw Y axis counts negative as up, as the d-pad's does.
            float y = -PadController.Instance.getAnalog(ControllerAnalogs.LEFTY);
            bool wasPushed = stickPushed;
            stickPushed = x * x + y * y > StickThreshold * StickThreshold;
            if (!stickPushed || wasPushed)
            {
                return NavigationDirectionV2.None;
            }
            // Eight 45-degree sectors clockwise from NN, each centred on its direction.
            float degrees = Mathf.Atan2(x, y) * Mathf.Rad2Deg + 360f;
            return (NavigationDirectionV2)(1 << (Mathf.RoundToInt(degrees / 45f) % 8));
        }

        private bool IsPressed(KeyCode key, ControllerButtons button)
        {
            // The pad controller is optional: a menu may run on the keyboard alone.
            return Input.GetKeyDown(key) || (PadController.Instance != null && PadController.Instance.isPressed(button));
        }
    }
}
