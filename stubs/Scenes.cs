// Stand-in of the game engine's scene loading, UI button and image, and event system
// (UnityEngine.SceneManagement, UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Rendering).
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => World.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = World.sceneName };
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => listeners.ToList().ForEach(call => call());
        }
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current =>
            World.Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<EventSystem>()).FirstOrDefault(e => e != null && e.enabled);

        // No UI ray casting here: no pointer is ever over a UI object.
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

namespace UnityEngine.Rendering
{
    internal static class Namespace
    {
    }
}
