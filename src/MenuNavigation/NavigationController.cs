using UnityEngine;

namespace MenuNavigation
{
    /// <summary>
    /// Keeps the focused navigation element and moves the focus on arrow keys or a pad's d-pad.
    /// </summary>
    public class NavigationController : Singleton<NavigationController>
    {
        private NavigationElement current;

        void Update()
        {
            if (current == null)
            {
                return;
            }

            NavigationDirection direction = ReadDirection();
            if (direction != NavigationDirection.None)
            {
                current.PerformNavigation(new NavigationInfo { Direction = direction });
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

        private bool IsPressed(KeyCode key, ControllerButtons button)
        {
            // The pad controller is optional: a menu may run on the keyboard alone.
            return Input.GetKeyDown(key) || (PadController.Instance != null && PadController.Instance.isPressed(button));
        }
    }
}
