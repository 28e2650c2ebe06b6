// Stand-in for the Unity engine: time, the console log, input held by the host, sound as printed
// lines (there is no sound device), the cursor, quitting and the one rigidbody call the scripts make.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public enum KeyCode { UpArrow, DownArrow }

    /// <summary>What the host holds for the frame.</summary>
    public static class Input
    {
        internal static HashSet<string> buttons = new HashSet<string>();
        static HashSet<string> lastFrameButtons = new HashSet<string>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetButton(string buttonName)
        {
            return buttons.Contains(buttonName);
        }

        /// <summary>True on the first frame of a hold.</summary>
        public static bool GetButtonDown(string buttonName)
        {
            return buttons.Contains(buttonName) && !lastFrameButtons.Contains(buttonName);
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        internal static void EndFrame()
        {
            lastFrameButtons = buttons;
            buttons = new HashSet<string>();
            keys.Clear();
        }
    }

    /// <summary>A named blank placeholder.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("Sound: " + clip.name + " (" + gameObject.name + ")");
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.Quitting = true;
        }
    }

    public enum ForceMode { Acceleration }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;

        /// <summary>The angular velocity grows by the acceleration over the frame, kept within maxAngularVelocity.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity = angularVelocity + torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
        }
    }
}
