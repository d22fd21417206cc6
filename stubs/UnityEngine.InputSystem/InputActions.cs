// Stand-in for Unity's Input System: input actions, their asset (read from the asset's JSON) and the collection interface
// that generated wrappers such as NewInputActions.cs implement. Actions are only named and switched on or off here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public string name { get; }
        public bool enabled { get; private set; }

        public InputAction(string name = null)
        {
            this.name = name;
        }

        public void Enable()
        {
            enabled = true;
        }

        public void Disable()
        {
            enabled = false;
        }
    }

    public struct InputBinding
    {
    }

    public struct InputControlScheme
    {
        public string name { get; }

        public InputControlScheme(string name)
        {
            this.name = name;
        }
    }

    public interface IInputActionCollection : IEnumerable<InputAction>
    {
        InputBinding? bindingMask { get; set; }
        ReadOnlyArray<InputDevice>? devices { get; set; }
        ReadOnlyArray<InputControlScheme> controlSchemes { get; }
        bool Contains(InputAction action);
        void Enable();
        void Disable();
    }

    public class InputActionAsset : ScriptableObject, IInputActionCollection
    {
        private readonly List<InputAction> actions = new List<InputAction>();

        /// <summary>
        /// These two only store what is set, unlike Unity, where a binding mask or device list
        /// limits which bindings and devices the actions use.
        /// </summary>
        public InputBinding? bindingMask { get; set; }
        public ReadOnlyArray<InputDevice>? devices { get; set; }
        public ReadOnlyArray<InputControlScheme> controlSchemes { get; private set; }

        // Reads the asset's name, the actions of each of its maps and the names of its control schemes.
        public static InputActionAsset FromJson(string json)
        {
            if (json == null)
            {
                throw new ArgumentNullException(nameof(json));
            }
            InputActionAsset asset = CreateInstance<InputActionAsset>();
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                JsonElement root = document.RootElement;
                asset.name = ReadString(root, "name");
                // Maps are not kept here: the actions of all maps go into one flat list and no
                // bindings are read, unlike Unity, where each action belongs to its map and gets
                // its bindings.
                foreach (JsonElement map in ReadArray(root, "maps"))
                {
                    foreach (JsonElement action in ReadArray(map, "actions"))
                    {
                        asset.actions.Add(new InputAction(ReadString(action, "name")));
                    }
                }
                List<InputControlScheme> schemes = new List<InputControlScheme>();
                foreach (JsonElement scheme in ReadArray(root, "controlSchemes"))
                {
                    schemes.Add(new InputControlScheme(ReadString(scheme, "name")));
                }
                asset.controlSchemes = new ReadOnlyArray<InputControlScheme>(schemes.ToArray());
            }
            return asset;
        }

        public bool Contains(InputAction action)
        {
            return actions.Contains(action);
        }

        public IEnumerator<InputAction> GetEnumerator()
        {
            return actions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Enable()
        {
            foreach (InputAction action in actions)
            {
                action.Enable();
            }
        }

        public void Disable()
        {
            foreach (InputAction action in actions)
            {
                action.Disable();
            }
        }

        private static string ReadString(JsonElement element, string property)
        {
            JsonElement value;
            if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(property, out value)
                && value.ValueKind == JsonValueKind.String)
            {
                return value.GetString();
            }
            return "";
        }

        private static IEnumerable<JsonElement> ReadArray(JsonElement element, string property)
        {
            JsonElement value;
            if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(property, out value)
                && value.ValueKind == JsonValueKind.Array)
            {
                return value.EnumerateArray();
            }
            return new JsonElement[0];
        }
    }
}
