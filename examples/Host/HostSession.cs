// The example host: plays the engine's and the headset's part for the scripts. It builds a scene in
// code, loads it, then runs commands (see README) and frames, printing what a player would see and
// hear: log lines, UI text changes, sounds and the quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public class HostSession
    {
        public const float FrameTime = 1f / 60f;

        private readonly Action<string> output;
        private readonly bool fast;
        private readonly List<GameObject> hovered = new List<GameObject>();

        /// <summary>What each text on screen was last printed with.</summary>
        private readonly Dictionary<Text, string> onScreen = new Dictionary<Text, string>();

        public bool QuitRequested { get; private set; }

        /// <summary>
        /// Builds and loads the scene and runs its first frame: a new play session, as the engine starts one (the
        /// scripts' static state starts afresh), or the editor outside play mode when editMode is set.
        /// </summary>
        public HostSession(string scene, Action<string> output, bool fast = true, string prefsPath = null, bool editMode = false)
        {
            this.output = output;
            this.fast = fast;
            ResetScriptStatics();
            Engine.Reset();
            Engine.EditMode = editMode;
            PlayerPrefs.FilePath = prefsPath;
            Debug.Handler = (type, message) => output(type == LogType.Log ? message : type + ": " + message);
            Text.TextChanged += OnTextChanged;
            AudioSource.Played += OnPlayed;
            Engine.QuitRequested += OnQuit;
            if (scene == "airhockey")
            {
                AirhockeyScene.Build();
            }
            else
            {
                GameScene.Build();
            }
            Engine.LoadScene();
            Frames(1);
        }

        /// <summary>Stops printing for this session, so that the next one starts clean.</summary>
        public void Close()
        {
            Text.TextChanged -= OnTextChanged;
            AudioSource.Played -= OnPlayed;
            Engine.QuitRequested -= OnQuit;
        }

        private void OnTextChanged(Text text)
        {
            if (text.gameObject.activeInHierarchy)
            {
                Print(text);
            }
        }

        private void Print(Text text)
        {
            onScreen[text] = text.text;
            output("text " + PathOf(text.gameObject) + ": " + text.text);
        }

        /// <summary>Prints the texts that came on screen with a text set while they were hidden.</summary>
        private void PrintShownTexts()
        {
            foreach (var text in Engine.GameObjects.Select(o => o.GetComponent<Text>()).Where(t => t != null))
            {
                string shown;
                if (!text.gameObject.activeInHierarchy)
                {
                    onScreen.Remove(text);
                }
                else if ((onScreen.TryGetValue(text, out shown) ? shown : "") != text.text)
                {
                    Print(text);
                }
            }
        }

        private void OnPlayed(AudioSource source, AudioClip clip)
        {
            output("sound " + (clip != null ? clip.name : "none") + " on " + source.name + (source.mute ? " (muted)" : ""));
        }

        private void OnQuit()
        {
            QuitRequested = true;
            output("quit");
        }

        public static string PathOf(GameObject o)
        {
            return o.transform.parent == null ? o.name : PathOf(o.transform.parent.gameObject) + "/" + o.name;
        }

        /// <summary>Finds an object by name or path, active or not (the scene's own names are unique).</summary>
        public static GameObject Named(string name)
        {
            return GameObject.Find(name) ?? Engine.GameObjects.FirstOrDefault(o => o.name == name || PathOf(o).EndsWith("/" + name));
        }

        public void Frames(int count)
        {
            for (var i = 0; i < count && !QuitRequested; i++)
            {
                var started = DateTime.UtcNow;
                Engine.Step(FrameTime);
                PrintShownTexts();
                if (!fast)
                {
                    var left = TimeSpan.FromSeconds(FrameTime) - (DateTime.UtcNow - started);
                    if (left > TimeSpan.Zero)
                    {
                        Thread.Sleep(left);
                    }
                }
            }
        }

        public void Wait(float seconds)
        {
            Frames((int)Math.Round(seconds / FrameTime));
        }

        /// <summary>Runs every line of a script; stops at quit.</summary>
        public void RunScript(string script)
        {
            foreach (var line in script.Split('\n'))
            {
                if (QuitRequested)
                {
                    return;
                }
                Run(line);
            }
        }

        public void Run(string line)
        {
            var hash = line.IndexOf('#');
            var words = (hash >= 0 ? line.Substring(0, hash) : line).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            try
            {
                Execute(words[0], words.Skip(1).ToArray());
                PrintShownTexts();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                output("! " + line.Trim() + ": " + e.Message);
            }
        }

        private void Execute(string command, string[] args)
        {
            switch (command)
            {
                case "wait":
                    Wait(Number(args[0]));
                    break;
                case "click":
                    if (Named(args[0]) == null && Labelled(args[0]) == null)
                    {
                        GUI.Press(args[0]);
                        Frames(1);
                        break;
                    }
                    foreach (var handler in Find(args[0]).GetComponents<IPointerClickHandler>())
                    {
                        handler.OnPointerClick(new PointerEventData());
                    }
                    break;
                case "enter":
                    Enter(Find(args[0]));
                    break;
                case "exit":
                    Exit();
                    break;
                case "look":
                    var head = GameScene.Head();
                    head.rotation = Quaternion.LookRotation(new Vector3(Number(args[0]), Number(args[1]), Number(args[2])) - head.position);
                    break;
                case "tap":
                    Touch(OVRTouchpad.TouchEvent.SingleTap);
                    break;
                case "swipe":
                    Touch((OVRTouchpad.TouchEvent)Enum.Parse(typeof(OVRTouchpad.TouchEvent), args[0], true));
                    break;
                case "back":
                    Press(KeyCode.Escape);
                    break;
                case "key":
                    Press((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true));
                    break;
                case "submit":
                    Input.PressButton(LookInputModule.singleton.submitButtonName);
                    Frames(1);
                    break;
                case "hit":
                    Hit(Find(args[0]), args.Length > 1 ? Find(args[1]) : Find("Ball"));
                    break;
                case "call":
                    Call(Find(args[0]), args[1], args.Skip(2).ToArray());
                    break;
                case "focus":
                    Engine.Broadcast("OnApplicationFocus", bool.Parse(args[0]));
                    break;
                case "quit":
                    Application.Quit();
                    break;
                case "show":
                    Show(Find(args[0]));
                    break;
                default:
                    throw new ArgumentException("unknown command");
            }
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private static GameObject Find(string name)
        {
            var found = Named(name) ?? Labelled(name);
            if (found == null)
            {
                throw new ArgumentException("no object " + name);
            }
            return found;
        }

        /// <summary>An active button found by its caption, as a player picks a listed device by its name.</summary>
        private static GameObject Labelled(string caption)
        {
            var label = Engine.GameObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>())
                .FirstOrDefault(t => t != null && t.text == caption && t.GetComponentInParent<Button>() != null);
            return label != null ? label.GetComponentInParent<Button>().gameObject : null;
        }

        private void Touch(OVRTouchpad.TouchEvent touch)
        {
            OVRTouchpad.Feed(touch);
            Frames(1);
        }

        private void Press(KeyCode key)
        {
            Input.Press(key);
            Frames(1);
        }

        /// <summary>The gaze pointer moves onto the object: it leaves what it no longer covers and enters the object and its parents, as the event system does.</summary>
        private void Enter(GameObject target)
        {
            var chain = new List<GameObject>();
            for (var t = target.transform; t != null; t = t.parent)
            {
                chain.Add(t.gameObject);
            }
            foreach (var left in hovered.Where(o => !chain.Contains(o)).ToList())
            {
                SendExit(left);
            }
            foreach (var entered in Enumerable.Reverse(chain).Where(o => !hovered.Contains(o)).ToList())
            {
                hovered.Add(entered);
                foreach (var handler in entered.GetComponents<IPointerEnterHandler>())
                {
                    handler.OnPointerEnter(new PointerEventData());
                }
            }
        }

        /// <summary>The gaze pointer leaves the object and everything it was over.</summary>
        private void Exit()
        {
            foreach (var left in Enumerable.Reverse(hovered).ToList())
            {
                SendExit(left);
            }
        }

        private void SendExit(GameObject left)
        {
            hovered.Remove(left);
            if (left == null)
            {
                return;
            }
            foreach (var handler in left.GetComponents<IPointerExitHandler>())
            {
                handler.OnPointerExit(new PointerEventData());
            }
        }

        /// <summary>A physics contact as the engine reports it: a trigger contact if either collider is a trigger, else a collision, to both objects.</summary>
        private static void Hit(GameObject target, GameObject other)
        {
            var colliders = new[] { target.GetComponent<Collider>(), other.GetComponent<Collider>() };
            if (colliders.Any(c => c != null && c.isTrigger))
            {
                SendTo(target, "OnTriggerEnter", colliders[1]);
                SendTo(other, "OnTriggerEnter", colliders[0]);
                return;
            }
            Bounce(other.GetComponent<Rigidbody>(), colliders[0] as BoxCollider);
            SendTo(target, "OnCollisionEnter", new Collision(other));
            SendTo(other, "OnCollisionEnter", new Collision(target));
            SendTo(target, "OnCollisionExit", new Collision(other));
            SendTo(other, "OnCollisionExit", new Collision(target));
        }

        /// <summary>
        /// The engine's response to a solid contact, done before the scripts hear of it: a body meeting a box face
        /// leaves it mirrored, in its velocity and, if it went into or through the face, in its position (a fully
        /// bouncy contact, as the scripts' own predictions assume).
        /// </summary>
        private static void Bounce(Rigidbody body, BoxCollider box)
        {
            if (body == null || box == null || body.isKinematic)
            {
                return;
            }
            var t = box.transform;
            var local = t.InverseTransformPoint(body.position) - box.center;
            var velocity = t.InverseTransformDirection(body.velocity);
            var c = new[] { local.x, local.y, local.z };
            var half = new[] { box.size.x / 2f, box.size.y / 2f, box.size.z / 2f };
            var scale = new[] { Math.Abs(t.lossyScale.x), Math.Abs(t.lossyScale.y), Math.Abs(t.lossyScale.z) };
            // The face met is on the axis where the body is farthest outside the box (or least inside it).
            var axis = Enumerable.Range(0, 3).OrderByDescending(a => (Math.Abs(c[a]) - half[a]) * scale[a]).First();
            var v = new[] { velocity.x, velocity.y, velocity.z }[axis];
            if (v == 0f)
            {
                return;
            }
            var side = -Math.Sign(v);
            var direction = new Vector3(axis == 0 ? 1f : 0f, axis == 1 ? 1f : 0f, axis == 2 ? 1f : 0f);
            var across = Enumerable.Range(0, 3).All(a => a == axis || Math.Abs(c[a]) <= half[a]);
            if (across && side * c[axis] < half[axis])
            {
                body.position = t.TransformPoint(box.center + local + direction * (2f * (side * half[axis] - c[axis])));
            }
            body.velocity = Vector3.Reflect(body.velocity, t.TransformDirection(direction).normalized);
        }

        private static void SendTo(GameObject target, string message, object value)
        {
            foreach (var behaviour in target.GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled))
            {
                Messages.Send(behaviour, message, value);
            }
        }

        private static void Call(GameObject target, string componentMethod, string[] args)
        {
            var parts = componentMethod.Split('.');
            var component = target.GetComponents<Component>().First(c => c.GetType().Name == parts[0]);
            var method = component.GetType().GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
            var values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
                ? Enum.Parse(p.ParameterType, args[i], true)
                : p.ParameterType == typeof(Vector2) || p.ParameterType == typeof(Vector3) ? Vector(args[i])
                : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            method.Invoke(component, values);
        }

        /// <summary>A vector argument, written "x,y" (a Vector2) or "x,y,z" (a Vector3).</summary>
        private static object Vector(string text)
        {
            var n = text.Split(',').Select(Number).ToArray();
            return n.Length == 2 ? (object)new Vector2(n[0], n[1]) : new Vector3(n[0], n[1], n[2]);
        }

        private void Show(GameObject target)
        {
            output("show " + PathOf(target) + ": " + (target.activeInHierarchy ? "active" : "inactive") + " at " + target.transform.position);
            foreach (var text in target.GetComponentsInChildren<Text>(true))
            {
                output("  text " + PathOf(text.gameObject) + ": " + text.text);
            }
            foreach (var image in target.GetComponentsInChildren<Image>().Where(i => i.sprite != null))
            {
                output("  image " + PathOf(image.gameObject) + ": " + image.sprite.name);
            }
            foreach (var line in target.GetComponentsInChildren<LineRenderer>().Where(l => l.positionCount > 0))
            {
                output("  line " + PathOf(line.gameObject) + ": " + line.positionCount + " points from " + line.GetPosition(0) + " to " + line.GetPosition(line.positionCount - 1));
            }
        }

        /// <summary>
        /// The engine starts each play session in a fresh script domain, so the scripts' static
        /// state starts afresh: singletons are unset, static events have no listeners and static
        /// callbacks do nothing. Other static values (constants worked out once) keep theirs.
        /// </summary>
        private static void ResetScriptStatics()
        {
            foreach (var type in typeof(Ru.Mirefen.AirhockeyVR.GameController).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters && !t.IsDefined(typeof(CompilerGeneratedAttribute), false)))
            {
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
                {
                    var fieldType = field.FieldType;
                    if (typeof(Object).IsAssignableFrom(fieldType))
                    {
                        field.SetValue(null, null);
                    }
                    else if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(fieldType))
                    {
                        field.SetValue(null, Activator.CreateInstance(fieldType));
                    }
                    else if (typeof(Delegate).IsAssignableFrom(fieldType))
                    {
                        var parameters = fieldType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
                        field.SetValue(null, Expression.Lambda(fieldType, Expression.Empty(), parameters).Compile());
                    }
                }
            }
        }
    }
}
