/*
 * Exercises InputController in a scene built in code. MakeInput creates a root object and attaches
 * the controller with Fire and Jump action assets and an invert flag. It then activates the object
 * and steps one frame before returning. Each test drives EngineHost buttons and axes, advances
 * time with Step or Run, and checks the controller's static events, its ButtonPressed queries and
 * its look and move vectors.
 */
using System.Collections.Generic;
using Example;
using QUARILOR.InputSystem;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class InputTests : EngineTest
    {
        static InputController MakeInput(bool invert = false)
        {
            // Reload is not in this action list, so the button test's Reload query checks a type
            // the controller was never given.
            var go = Root("Input");
            var actions = new List<InputAction>
            {
                Level.Asset<InputAction>("Fire", ("m_InputActionType", InputActionType.Fire)),
                Level.Asset<InputAction>("Jump", ("m_InputActionType", InputActionType.Jump)),
            };
            var input = Add<InputController>(go, ("m_InputActionList", actions), ("m_InvertVerticalLookAxis", invert));
            go.SetActive(true);
            // One frame runs after activation, so the controller has updated once before the
            // caller sets any button or axis.
            EngineHost.Step();
            return input;
        }

        [Fact]
        public void ButtonsRaiseOnePressAndOneReleasePerChange()
        {
            var input = MakeInput();
            var seen = new List<string>();
            // The events are static, so these handlers attach to the class rather than to this
            // instance. Each handler records a tagged string, so the assertion below checks both
            // which events fired and in what order.
            InputController.ButtonPressedEvent += i => seen.Add("pressed " + i.InputActionType);
            InputController.ButtonReleasedEvent += i => seen.Add("released " + i.InputActionType);
            InputController.InputEvent += i => seen.Add("input " + i.Equals(InputActionType.Fire));
            InputController.AnyKeyDownEvent += s => seen.Add("any down " + s);

            EngineHost.SetButton("Fire", true);
            EngineHost.Type("x");
            EngineHost.Run(0.1f);
            Assert.True(input.ButtonPressed(InputActionType.Fire));
            Assert.False(input.ButtonPressed(InputActionType.Jump));
            Assert.False(input.ButtonPressed(InputActionType.Reload));
            EngineHost.SetButton("Fire", false);
            EngineHost.Run(0.1f);

            // One press gives the press event, then InputEvent for the same action (its Equals
            // against Fire gives True), then the any-key event for the typed character. The
            // release gives one release and one more InputEvent. Across two 0.1 s runs of several
            // frames each, nothing repeats, so events fire on changes only.
            Assert.Equal(new[] { "pressed Fire", "input True", "any down x", "released Fire", "input True" }, seen);
            Assert.False(input.ButtonPressed(InputActionType.Fire));
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(false, 2f)]
        [InlineData(true, -2f)]
        public void MouseLookFollowsTheAxesAndTheInvert(bool invert, float expectedY)
        {
            var input = MakeInput(invert);
            EngineHost.SetAxis("Vertical Look", 2f);
            EngineHost.SetAxis("Horizontal", 1f);
            EngineHost.Step();
            // With invert false, the 2 on Vertical Look passes through as y = 2. With invert true,
            // it comes back as -2.
            Assert.Equal(expectedY, input.LookVector.y);
            Assert.Equal(1f, input.MoveVector.x);
        }

        [Fact]
        public void JoystickLookEasesInAtThreeQuartersVertically()
        {
            var input = MakeInput();
            EngineHost.SetAxis("Vertical Look Joystick", 1f);
            EngineHost.SetAxis("Horizontal Look", 5f);
            EngineHost.Step(0.01f);
            // After one 0.01 s step the joystick's vertical look is 0.5 of the full axis value 1,
            // scaled by 0.75, which is 0.375.
            Assert.Equal(0.5f * 0.75f, input.LookVector.y, 3);
            EngineHost.Run(0.1f, 0.01f);
            // Another 0.1 s in 0.01 s steps settles y at the full 1 × 0.75 = 0.75. Horizontal Look
            // at 5 still leaves x at 0.
            Assert.Equal(0.75f, input.LookVector.y, 3);
            Assert.Equal(0f, input.LookVector.x);
            Set(input, "m_LookSensitivityVertical", 4f);
            EngineHost.Run(0.1f, 0.01f);
            // With the vertical sensitivity raised to 4, the settled value becomes 0.75 × 4 = 3.
            Assert.Equal(3f, input.LookVector.y, 3);
        }
    }
}
