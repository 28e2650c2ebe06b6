// Stand-in for the Unity engine: the host's side, which a start and the tests drive. It runs the
// frames, holds input, knows the shaders and builds a scene when one is loaded. No rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static int activeScene;
        internal static int? sceneToLoad;
        internal static int frame;

        /// <summary>Builds the scene of a build index; called whenever a scene is loaded.</summary>
        public static Action<int> BuildScene;

        /// <summary>Set by Application.Quit: the frame loop ends.</summary>
        public static bool Quitting;

        /// <summary>An object kept out of the scene: a prefab to copy with Instantiate, or a scene
        /// object whose fields the host sets before AddToScene.</summary>
        public static GameObject MakePrefab(string name)
        {
            return new GameObject(name, false);
        }

        /// <summary>Puts the object and its children in the scene, as loading a scene does: Awake now.</summary>
        public static void AddToScene(GameObject obj)
        {
            obj.AddToScene();
        }

        public static void MakeShaderKnown(string name)
        {
            Shader.known.Add(name);
        }

        /// <summary>Held for the next frame only.</summary>
        public static void HoldButton(string buttonName)
        {
            Input.buttons.Add(buttonName);
        }

        public static void HoldKey(KeyCode key)
        {
            Input.keys.Add(key);
        }

        /// <summary>The components of type T on the scene's objects.</summary>
        public static List<T> FindAll<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject obj in sceneObjects)
                foreach (Component component in obj.components)
                    if (component is T)
                        found.Add((T)component);
            return found;
        }

        /// <summary>Destroys the scene's objects, makes the index the active one and builds its scene.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject obj in sceneObjects.ToArray())
                obj.DestroyNow();
            toDestroy.Clear();
            coroutines.Clear();
            activeScene = sceneBuildIndex;
            Debug.Log("Loading scene " + sceneBuildIndex);
            if (BuildScene != null)
                BuildScene(sceneBuildIndex);
        }

        /// <summary>Starts, Updates, coroutines, destroys and a pending scene load, in that order.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            frame++;
            for (int i = 0; i < behaviours.Count; i++) {
                if (!behaviours[i].started) {
                    behaviours[i].started = true;
                    behaviours[i].Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.started && behaviour)
                    behaviour.Call("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
                if (coroutine.frame < frame)
                    coroutine.Resume();
            coroutines.RemoveAll(coroutine => coroutine.done);
            foreach (Object obj in toDestroy)
                obj.DestroyNow();
            toDestroy.Clear();
            if (sceneToLoad != null) {
                int index = sceneToLoad.Value;
                sceneToLoad = null;
                LoadScene(index);
            }
            Input.EndFrame();
        }

        internal static void Awake(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null)
                return;
            behaviours.Add(behaviour);
            behaviour.Call("Awake");
        }
    }
}
