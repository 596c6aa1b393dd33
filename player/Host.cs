// The host's part of the app, what the Unity scene and the phone did, for the player and the tests:
// Boot builds the boot scene (the objects FrontpageApplication finds by tag, then the application
// itself); Command reads the typed lines that stand in for the touchscreen, the back key and what the phone itself
// delivers (pause and resume, launch links, pushes, the connection, a web page's messages).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Altetia.UI;
using DRAVAVAN.Frontpage.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Frontpage.Player
{
    public static class Host
    {
        // The objects the last list printed, by their numbers.
        private static List<GameObject> s_Listed = new List<GameObject>();
        private static bool s_Paused;

        public static FrontpageApplication Boot()
        {
            StandIn.LevelLoaded -= HandleLevelLoaded;
            StandIn.LevelLoaded += HandleLevelLoaded;
            BuildSceneObjects();
            return new GameObject("FrontpageApplication").AddComponent<FrontpageApplication>();
        }

        // The boot scene's tagged objects; a level load keeps those marked DontDestroyOnLoad, and
        // only the missing ones are made again.
        private static void BuildSceneObjects()
        {
            if (GameObject.FindWithTag("UI2D") == null)
            {
                GameObject camera = new GameObject("Camera2DUI");
                camera.tag = "UI2D";
                camera.AddComponent<Camera>();
            }
            if (GameObject.FindWithTag("EVENTSYSTEM") == null)
            {
                GameObject eventSystem = new GameObject("EventSystem");
                eventSystem.tag = "EVENTSYSTEM";
                eventSystem.AddComponent<EventSystem>();
            }
            if (GameObject.FindWithTag("UIManager") == null)
            {
                GameObject ui = new GameObject("UIManager");
                ui.tag = "UIManager";
                ui.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
                ui.AddComponent<Canvas>();
                ui.AddComponent<UIManager>();
            }
        }

        // SceneMain holds the same tagged objects; SceneReset clears what survived and starts anew.
        private static void HandleLevelLoaded(string level)
        {
            if (level != "SceneReset")
            {
                BuildSceneObjects();
                return;
            }
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                if (go.transform.parent == null)
                {
                    UnityEngine.Object.Destroy(go);
                }
            }
            new GameObject("SceneReset").AddComponent<SceneReset>();
        }

        // Boots on the frame after the reset, once the old application is destroyed.
        private class SceneReset : MonoBehaviour
        {
            private void Start()
            {
                Destroy(gameObject);
                Boot();
            }
        }

        // One typed line (see README): the touchscreen and keys, and what the device itself delivers. False for quit.
        public static bool Command(string line)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = parts.Length > 0 ? parts[0] : "";
            string rest = parts.Length == 2 ? parts[1].Trim() : "";
            string[] words = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            int number;
            if (verb == "quit")
            {
                return false;
            }
            if (verb == "tap" && int.TryParse(rest, out number))
            {
                if (number < 1 || number > s_Listed.Count || !s_Listed[number - 1].activeInHierarchy)
                {
                    Console.WriteLine("tap: no " + number + " in the last list that is still active");
                }
                else
                {
                    Tap(s_Listed[number - 1]);
                }
            }
            else if (verb == "tap" && rest != "")
            {
                Tap(rest);
            }
            else if (verb == "type" && words.Length >= 1)
            {
                Type(words[0], words.Length == 2 ? words[1] : "");
            }
            else if (verb == "drag" && rest != "")
            {
                // The name, as in tap, is what comes before the last two words or before " to ".
                string[] by = rest.Split(' ');
                int to = rest.IndexOf(" to ", StringComparison.Ordinal);
                float dx, dy;
                if (by.Length > 2 && float.TryParse(by[by.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx) && float.TryParse(by[by.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
                {
                    Drag(string.Join(" ", by, 0, by.Length - 2), dx, dy);
                }
                else if (to > 0)
                {
                    DragTo(rest.Substring(0, to), rest.Substring(to + 4));
                }
            }
            else if (verb == "hold" && rest != "")
            {
                Hold(rest, 2f);
            }
            else if (verb == "back" && rest == "")
            {
                Back();
            }
            else if (verb == "list" && rest == "")
            {
                s_Listed = Clickables();
                for (int i = 0; i < s_Listed.Count; i++)
                {
                    Transform parent = s_Listed[i].transform.parent;
                    string text = Texts(s_Listed[i]).FirstOrDefault();
                    Toggle[] toggle = s_Listed[i].GetComponents<Toggle>();
                    Console.WriteLine((i + 1) + " " + (parent != null ? parent.name + "/" : "") + s_Listed[i].name + (text != null ? " \"" + text + "\"" : "")
                        + (toggle.Length > 0 ? (toggle[0].isOn ? " on" : " off") : ""));
                }
            }
            else if (verb == "show" && rest == "")
            {
                foreach (GameObject root in Roots())
                {
                    foreach (string text in Texts(root))
                    {
                        Console.WriteLine(text);
                    }
                }
            }
            else if (verb == "pause" && rest == "")
            {
                Pause();
            }
            else if (verb == "resume" && rest == "")
            {
                Resume();
            }
            else if (verb == "link" && rest != "")
            {
                StandIn.SetAndroidValue("com.custompch.DRAVAVANFrontpageMainActivity", "getLaunchURL", rest);
                Pause();
                Resume();
            }
            else if (verb == "push" && words.Length == 2)
            {
                Push(words[0], words[1]);
                Pause();
                Resume();
            }
            else if ((verb == "offline" || verb == "online") && rest == "")
            {
                StandIn.InternetReachability = verb == "offline" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
            else if (verb == "page" && rest != "")
            {
                Page(rest);
            }
            else if (verb != "")
            {
                Console.WriteLine("commands: tap NAME|N | hold NAME | type NAME TEXT | drag NAME DX DY | drag NAME to TARGET | back | list | show"
                    + " | pause | resume | link URL | push KEY PAYLOAD | offline | online | page MESSAGE | quit");
            }
            return true;
        }

        // The app sent to the background, as Unity sends it: focus lost, then paused.
        private static void Pause()
        {
            if (!s_Paused)
            {
                s_Paused = true;
                StandIn.SendApplicationFocus(false);
                StandIn.SendApplicationPause(true);
            }
        }

        // The app brought back to the front: unpaused, then focus gained.
        private static void Resume()
        {
            if (s_Paused)
            {
                s_Paused = false;
                StandIn.SendApplicationPause(false);
                StandIn.SendApplicationFocus(true);
            }
        }

        // The phone's own answers: an advertising ID (limited ad tracking stays off), and an Outbrain bridge with nothing to
        // show, as an ad service that never fills: each fetch is answered a frame later with a failure, sent to the object it names.
        public static void Phone()
        {
            StandIn.Platform = RuntimePlatform.Android;
            StandIn.SetAndroidValue("com.custompch.DRAVAVANFrontpageMainActivity", "GetGoogleAID", Guid.NewGuid().ToString());
            foreach (string fetch in new[] { "fetchRecommendations", "fetchMultipleRecommendations" })
            {
                string method = fetch;
                StandIn.SetAndroidValue("com.custompch.OutbrainManager", method, new Func<object[], object>(args =>
                {
                    Debug.Log("[OutbrainManager] " + method + ": no recommendations");
                    string listener = (string)args[args.Length - 1];
                    new GameObject("OutbrainAnswer").AddComponent<Later>().Set(() =>
                    {
                        GameObject go = UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(o => o.name == listener);
                        if (go != null)
                        {
                            go.GetComponent<Outbrain.OutbrainSDKEventListener>().onOutbrainRecommendationsFailure("no recommendations");
                        }
                    });
                    return null;
                }));
            }
        }

        // Runs its action on its first frame, then goes.
        private class Later : MonoBehaviour
        {
            private Action m_Action;

            public void Set(Action action)
            {
                m_Action = action;
            }

            private void Update()
            {
                Destroy(gameObject);
                m_Action();
            }
        }

        // The device's push utility hands the payload over once, under its key ("promo" or "broadcast").
        public static void Push(string key, string payload)
        {
            Queue<string> pending = new Queue<string>(new[] { payload });
            StandIn.SetAndroidValue("com.custompch.DRAVAVANPushUtils", "GetLeanplumPushPayload",
                new Func<object[], object>(args => (string)args[0] == key && pending.Count > 0 ? pending.Dequeue() : null));
        }

        // The open web view's page sends the app its message (a uniwebview:// link; the scheme may be left out).
        public static void Page(string message)
        {
            UniWebView view = UnityEngine.Object.FindObjectsOfType<UniWebView>().LastOrDefault();
            if (view == null)
            {
                Console.WriteLine("page: no web view is open");
                return;
            }
            view.ReceivedMessage(message.Contains("://") ? message : "uniwebview://" + message);
        }

        // A pointer press and release on the object, as the input module sends them: down to the
        // first handler up the hierarchy, up to the pressed object, and a click when the release
        // finds the same click handler.
        public static bool Tap(string name)
        {
            GameObject target = Find(name, go => ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) != null
                || ExecuteEvents.GetEventHandler<IPointerDownHandler>(go) != null);
            if (target == null)
            {
                Console.WriteLine("tap: no active object " + name + " takes clicks");
                return false;
            }
            Tap(target);
            return true;
        }

        private static void Tap(GameObject target)
        {
            EventSystem eventSystem = EventSystem.current;
            PointerEventData data = new PointerEventData(eventSystem);
            data.button = PointerEventData.InputButton.Left;
            data.eligibleForClick = true;
            data.pointerEnter = target;
            data.clickCount = 1;
            data.clickTime = Time.realtimeSinceStartup;

            if (eventSystem != null && ExecuteEvents.GetEventHandler<ISelectHandler>(target) != eventSystem.currentSelectedGameObject)
            {
                eventSystem.SetSelectedGameObject(null, data);
            }
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            if (pressed == null)
            {
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            }
            data.pointerPress = pressed;

            ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
            if (pressed != null && pressed == ExecuteEvents.GetEventHandler<IPointerClickHandler>(target) && data.eligibleForClick)
            {
                ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerClickHandler);
            }
        }

        // Focuses the input field, puts the text in and ends the edit, so onEndEdit fires. On a
        // slider the text is the value its handle is moved to.
        public static bool Type(string name, string text)
        {
            InputField input = null;
            Find(name, go => (input = FindInput(go)) != null);
            if (input == null)
            {
                GameObject handle = Find(name, go => go.GetComponents<Slider>().Length > 0);
                float value;
                if (handle != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    handle.GetComponents<Slider>()[0].value = value;
                    return true;
                }
                Console.WriteLine("type: no active input field " + name);
                return false;
            }
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem != null)
            {
                eventSystem.SetSelectedGameObject(input.gameObject);
            }
            input.ActivateInputField();
            input.text = text;
            if (eventSystem != null)
            {
                eventSystem.SetSelectedGameObject(null);
            }
            input.DeactivateInputField();
            return true;
        }

        // A finger laid on the object and moved by (dx, dy) screen points in ten steps: begin drag,
        // drags and end drag to the first drag handler up the hierarchy.
        public static bool Drag(string name, float dx, float dy)
        {
            GameObject target = Find(name, go => ExecuteEvents.GetEventHandler<IDragHandler>(go) != null);
            if (target == null)
            {
                Console.WriteLine("drag: no active object " + name + " takes drags");
                return false;
            }
            GameObject dragged = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.button = PointerEventData.InputButton.Left;
            data.position = data.pressPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
            data.pointerDrag = dragged;
            data.dragging = true;
            ExecuteEvents.Execute(dragged, data, ExecuteEvents.beginDragHandler);
            for (int i = 0; i < 10; i++)
            {
                data.delta = new Vector2(dx / 10f, dy / 10f);
                data.position += data.delta;
                ExecuteEvents.Execute(dragged, data, ExecuteEvents.dragHandler);
            }
            data.dragging = false;
            ExecuteEvents.Execute(dragged, data, ExecuteEvents.endDragHandler);
            return true;
        }

        // A finger pressed on the object, dragged over the target and rested there, and lifted half a
        // second later: pointer down and begin drag on the object, pointer enter on the target (as the
        // input module sends it to what lies under a dragged finger), then pointer up and end drag.
        public static bool DragTo(string name, string target)
        {
            GameObject from = Find(name, go => ExecuteEvents.GetEventHandler<IDragHandler>(go) != null);
            GameObject to = Find(target, go => ExecuteEvents.GetEventHandler<IPointerEnterHandler>(go) != null);
            if (from == null || to == null)
            {
                Console.WriteLine("drag: no active object " + (from == null ? name + " takes drags" : target + " takes a finger over it"));
                return false;
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.button = PointerEventData.InputButton.Left;
            data.pointerEnter = from;
            data.position = data.pressPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(from, data, ExecuteEvents.pointerDownHandler);
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(from);
            data.dragging = true;
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
            data.delta = new Vector2(0, -60f);
            data.position += data.delta;
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
            data.pointerEnter = to;
            ExecuteEvents.ExecuteHierarchy(to, data, ExecuteEvents.pointerEnterHandler);
            new GameObject("Hold").AddComponent<Release>().Set(data, Time.time + 0.5f);
            return true;
        }

        // A finger held on the object (a long press): pointer down now, and pointer up, with a
        // click when it lands on the pressed handler, once the frames' clock has run the seconds.
        public static bool Hold(string name, float seconds)
        {
            GameObject target = Find(name, go => ExecuteEvents.GetEventHandler<IPointerDownHandler>(go) != null);
            if (target == null)
            {
                Console.WriteLine("hold: no active object " + name + " takes presses");
                return false;
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.button = PointerEventData.InputButton.Left;
            data.eligibleForClick = true;
            data.pointerEnter = target;
            data.position = data.pressPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            new GameObject("Hold").AddComponent<Release>().Set(data, Time.time + seconds);
            return true;
        }

        private class Release : MonoBehaviour
        {
            private PointerEventData m_Data;
            private float m_At;

            public void Set(PointerEventData data, float at)
            {
                m_Data = data;
                m_At = at;
            }

            private void Update()
            {
                if (Time.time < m_At)
                {
                    return;
                }
                Destroy(gameObject);
                ExecuteEvents.Execute(m_Data.pointerPress, m_Data, ExecuteEvents.pointerUpHandler);
                if (m_Data.pointerPress != null && m_Data.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(m_Data.pointerEnter))
                {
                    ExecuteEvents.Execute(m_Data.pointerPress, m_Data, ExecuteEvents.pointerClickHandler);
                }
                if (m_Data.dragging)
                {
                    m_Data.dragging = false;
                    ExecuteEvents.Execute(m_Data.pointerDrag, m_Data, ExecuteEvents.endDragHandler);
                }
            }
        }

        // The back key: an open web view takes it (and asks the app whether to close), else the app gets Escape.
        public static void Back()
        {
            UniWebView view = UnityEngine.Object.FindObjectsOfType<UniWebView>().LastOrDefault();
            if (view != null)
            {
                view.WebViewShouldClose();
                return;
            }
            StandIn.PressKey(KeyCode.Escape);
        }

        // Names of the active objects that take clicks.
        public static List<string> List()
        {
            return Clickables().Select(go => go.name).Distinct().ToList();
        }

        // The active objects that take clicks, in screen order (what list numbers).
        public static List<GameObject> Clickables()
        {
            return Roots().SelectMany(root => Scene(root.transform))
                .Where(go => ExecuteEvents.CanHandleEvent<IPointerClickHandler>(go) || ExecuteEvents.CanHandleEvent<IPointerDownHandler>(go)).ToList();
        }

        private static IEnumerable<GameObject> Roots()
        {
            return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(go => go.transform.parent == null);
        }

        // The active objects from t down, in screen order: each object, then its children in order.
        private static IEnumerable<GameObject> Scene(Transform t)
        {
            yield return t.gameObject;
            foreach (Transform child in t)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    foreach (GameObject go in Scene(child))
                    {
                        yield return go;
                    }
                }
            }
        }

        // The texts of the active labels and input fields, and the values of sliders, from go down, in screen order.
        private static IEnumerable<string> Texts(GameObject go)
        {
            foreach (GameObject shown in Scene(go.transform))
            {
                foreach (string text in shown.GetComponents<TMPro.TextMeshProUGUI>().Select(l => l.text)
                    .Concat(shown.GetComponents<Text>().Select(l => l.text)).Concat(shown.GetComponents<InputField>().Select(f => f.text))
                    .Concat(shown.GetComponents<Slider>().Select(s => s.value.ToString(CultureInfo.InvariantCulture))))
                {
                    if (!string.IsNullOrEmpty(text))
                    {
                        yield return text;
                    }
                }
            }
        }

        // The newest active object of that name (a prefab's "(Clone)" aside) that passes the test, or that a label of that text
        // names; "PARENT/NAME" names one that has an object named PARENT above it.
        private static GameObject Find(string name, Func<GameObject, bool> test)
        {
            GameObject[] all = UnityEngine.Object.FindObjectsOfType<GameObject>();
            name = name.Replace("(Clone)", "").Trim();
            string parent = name.Contains("/") ? name.Substring(0, name.LastIndexOf('/')) : null;
            name = name.Substring(name.LastIndexOf('/') + 1);
            for (int i = all.Length - 1; i >= 0; i--)
            {
                if (parent != null && !Under(all[i].transform, parent))
                {
                    continue;
                }
                if (all[i].name.Replace("(Clone)", "").Trim() == name && test(all[i]))
                {
                    return all[i];
                }
                GameObject labelled = Reads(all[i], name) ? Labelled(all[i], test) : null;
                if (labelled != null)
                {
                    return labelled;
                }
            }
            return null;
        }

        // What a label names: the label itself where a handler above it takes the event, else the one object of its row that
        // passes the test (the row is the nearest object above the label that holds any; a toggle beside the row's button
        // shows the row's state, and the button takes the tap); null where the row holds several.
        private static GameObject Labelled(GameObject label, Func<GameObject, bool> test)
        {
            if (test(label))
            {
                return label;
            }
            for (Transform row = label.transform.parent; row != null; row = row.parent)
            {
                GameObject[] found = Scene(row).Where(test).ToArray();
                GameObject[] buttons = found.Where(go => go.GetComponents<Toggle>().Length == 0).ToArray();
                if (found.Length > 0)
                {
                    return found.Length == 1 ? found[0] : buttons.Length == 1 ? buttons[0] : null;
                }
            }
            return null;
        }

        // A label showing that text: a user names a tile by its title.
        private static bool Reads(GameObject go, string text)
        {
            TMPro.TextMeshProUGUI[] labels = go.GetComponents<TMPro.TextMeshProUGUI>();
            return labels.Length > 0 && labels[0].text != null && labels[0].text.Trim() == text;
        }

        private static bool Under(Transform t, string parent)
        {
            for (t = t.parent; t != null; t = t.parent)
            {
                if (t.name.Replace("(Clone)", "").Trim() == parent)
                {
                    return true;
                }
            }
            return false;
        }

        // GetComponents, not GetComponent: on a blank placeholder GetComponent would add the field.
        private static InputField FindInput(GameObject go)
        {
            InputField[] own = go.GetComponents<InputField>();
            if (own.Length > 0)
            {
                return own[0];
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    InputField found = FindInput(child.gameObject);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }
}
