/*
 * Drives a game session from text commands: Start registers three scene builders, reports each
 * scene load to the given writer and loads scene 0, and Run then handles one typed line at a time.
 * Each command handler presses a button, prints an object's state, sends pointer events to a
 * control or feeds synthetic touches. All of them advance the engine through EngineLoop.Step, once
 * after the action or once per fixed time step while an input is held, so the game reacts before
 * the next command. Objects are found by name among active transforms, and a "#n" suffix picks the
 * nth match.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Host
{
    /// <summary>Holds the build settings, loads scene 0, runs the player loop and carries out the typed commands.</summary>
    public class GameHost
    {
        /// <summary>
        /// Horizontal distance in world units at which Walk counts the target as reached and lets
        /// go of the stick.
        /// </summary>
        const float ReachDistance = 1.2f;
        readonly TextWriter output;

        public GameHost(TextWriter output)
        {
            this.output = output;
        }

        public void Start()
        {
            // Seeding with a constant before any scene is built makes random draws in scene code
            // repeat from run to run for the same commands.
            UnityEngine.Random.InitState(UnityEngine.Random.DefaultSeed);
            SceneManager.AddToBuildSettings("loading", LoadingScene.Build);
            SceneManager.AddToBuildSettings("menu", MenuScene.Build);
            SceneManager.AddToBuildSettings("game", GameScene.Build);
            // Subscribed before LoadNow, so the first scene's load is reported too.
            SceneManager.sceneLoaded += (scene, mode) => output.WriteLine("Scene loaded: " + scene.name);
            SceneManager.LoadNow(0);
            // Gives the first scene about one second of fixed steps before any command is read.
            Wait(1f);
        }

        /// <summary>Carries out one command line; false when the game should end.</summary>
        public bool Run(string line)
        {
            // RemoveEmptyEntries keeps runs of spaces from making empty words, so a blank line
            // yields no words.
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with # are skipped without being
            // echoed.
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            // Echoing the trimmed command lets each result in the transcript follow the command
            // that caused it.
            output.WriteLine("> " + line.Trim());
            // Rejoins the words after the first with single spaces, so "tap  Play   Button" names
            // "Play Button"; a one-word line gives an empty string.
            string rest = words.Length > 1 ? string.Join(" ", words.Skip(1)) : "";
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    Wait(Number(words, 1));
                    break;
                case "tap":
                    Tap(rest);
                    break;
                case "hold":
                    Hold(words.Length > 1 ? words[1] : "", Number(words, 2));
                    break;
                case "show":
                    Show(rest);
                    break;
                case "stick":
                    Stick(Number(words, 1), Number(words, 2), Number(words, 3));
                    break;
                case "walk":
                    Walk(rest);
                    break;
                case "drag":
                    // Five or more words ("drag NAME DX DY SECONDS") drag a named control by
                    // pointer events; "drag 100 0 0.5" has four words and moves a single touch
                    // from the screen centre instead.
                    if (words.Length > 4) DragControl(FindActive(words[1]), words[1], Number(words, 2), Number(words, 3), Number(words, 4));
                    else Drag(Number(words, 1), Number(words, 2), Number(words, 3));
                    break;
                case "pinch":
                    Pinch(Number(words, 1), Number(words, 2));
                    break;
                case "devtodev":
                    // The cast truncates toward zero, so "addmoney 2.9" adds 2.
                    DevToDev(words.Length > 1 ? words[1] : "", (int)Number(words, 2));
                    break;
                case "level":
                    Level(rest);
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
            return true;
        }

        static float Number(string[] words, int index)
        {
            // A missing or unparseable word gives 0, and the invariant culture makes "0.5" parse
            // whatever the machine's locale.
            return words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f;
        }

        public void Wait(float seconds)
        {
            // If fixedDeltaTime is 0.02, Wait(0.5) runs 25 steps; Wait(0), or anything under half
            // a step, still runs one.
            int steps = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime));
            for (int i = 0; i < steps; i++) EngineLoop.Step();
        }

        /// <summary>The active object named NAME; "NAME#2" is the second of that name (cards made from one prefab share it).</summary>
        static GameObject FindActive(string name)
        {
            // "Card#2" splits into name "Card" and nth 2; a leading '#', a non-numeric suffix or a
            // suffix of 0 or less keeps the whole string as the name with nth 1.
            int hash = name.LastIndexOf('#');
            int nth;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth) && nth > 0) name = name.Substring(0, hash);
            else nth = 1;
            // Matches are counted in the order FindObjectsOfType returns them; null when fewer
            // than nth objects carry the name.
            return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).Skip(nth - 1).FirstOrDefault();
        }

        void Tap(string name)
        {
            GameObject go = FindActive(name);
            Button button = go != null ? go.GetComponent<Button>() : null;
            if (button == null || !button.isActiveAndEnabled)
            {
                output.WriteLine("no active button named " + name);
                return;
            }
            // A present but non-interactable button is reported apart from a missing one and is
            // not pressed.
            if (!button.interactable)
            {
                output.WriteLine(name + " is not interactable");
                return;
            }
            // The listeners are invoked directly, without a raycast, so a button under another UI
            // element is still pressed; the step then lets their effects reach the scene.
            button.onClick.Invoke();
            EngineLoop.Step();
        }

        void Show(string name)
        {
            GameObject go = FindActive(name);
            if (go == null)
            {
                output.WriteLine(name + ": not active");
                return;
            }
            var texts = go.GetComponentsInChildren<Text>().Where(t => t.enabled).Select(t => t.name + "=\"" + t.text + "\"");
            var sliders = go.GetComponentsInChildren<Slider>().Select(s => s.name + "=" + s.value.ToString(CultureInfo.InvariantCulture));
            var audio = go.GetComponentsInChildren<AudioSource>().Where(a => a.isPlaying).Select(a => a.name + " plays " + (a.clip != null ? a.clip.name : "a one-shot") + " at " + a.volume.ToString(CultureInfo.InvariantCulture));
            // Only Filled images count as bars; fillAmount prints with up to three decimals, so
            // 0.5 shows as "0.5".
            var bars = go.GetComponentsInChildren<Image>().Where(i => i.type == Image.Type.Filled).Select(i => i.name + "=" + i.fillAmount.ToString("0.###", CultureInfo.InvariantCulture));
            var health = go.GetComponentsInChildren<Invector.v_SpriteHealth>().Select(h => h.name + "=" + h.currentHealth.ToString(CultureInfo.InvariantCulture) + "/" + h.maxHealth.ToString(CultureInfo.InvariantCulture));
            Image image = go.GetComponent<Image>();
            // The alpha check below applies only when the object itself has a Button, so only
            // faded button icons are reported.
            Image icon = go.GetComponent<Button>() != null ? image : null;
            // Filled images are left out here because they already appear as bars.
            var sprite = (image != null && image.sprite != null && image.type != Image.Type.Filled ? new[] { "icon=" + image.sprite.name } : new string[0])
                .Concat(go.GetComponents<Renderer>().Where(r => r.sharedMaterial != null).Select(r => "material=" + r.sharedMaterial.name));
            var faded = icon != null && icon.color.a < 1f ? new[] { "alpha=" + icon.color.a.ToString("0.##", CultureInfo.InvariantCulture) } : new string[0];
            // Render counts and the last render's position and size appear only once the
            // orthographic camera has rendered at least once.
            var size = go.GetComponents<Camera>().Where(c => c.orthographic).Select(c => "size=" + c.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture)
                + (c.renderCount > 0 ? " renders=" + c.renderCount + " last at " + c.lastRenderPosition + " size " + c.lastRenderSize.ToString("0.##", CultureInfo.InvariantCulture) : ""));
            // For a Pupil the motor's state is followed by its place.
            var ai = go.GetComponents<Invector.v_AIMotor>().Select(a => "state=" + a.currentState + (a is Pupil pupil ? " place=" + pupil.pupilState : ""));
            var sitting = go.GetComponents<Invector.CharacterController.vCharacter>().Where(c => c.isSitting).Select(c => "sitting");
            // A null pupils list prints as 0 pupils.
            var place = go.GetComponents<ObjectPlace>().Select(o => "pupils=" + (o.pupils != null ? o.pupils.Count : 0) + "/" + o.pupilsMax);
            // Lists every disabled renderer on the object or its children, so hidden parts show as
            // "NAME off".
            var off = go.GetComponentsInChildren<Renderer>().Where(r => !r.enabled).Select(r => r.name + " off");
            var scroll = go.GetComponents<ScrollRect>().Select(s => "scroll=" + s.horizontalNormalizedPosition.ToString("0.##", CultureInfo.InvariantCulture));
            Vector3 p = go.transform.position;
            output.WriteLine(name + ": active at " + p + " " + string.Join(" ", texts.Concat(sliders).Concat(bars).Concat(health).Concat(sprite).Concat(faded).Concat(size).Concat(ai).Concat(sitting).Concat(place).Concat(off).Concat(scroll).Concat(audio)));
        }

        /// <summary>The analytics SDK's debug panel: "clearprefs" raises its clear-prefs hook, "addmoney N" its add-money hook.</summary>
        void DevToDev(string what, int amount)
        {
            if (what == "clearprefs") _DevToDev.ClearPrefs();
            else if (what == "addmoney") _DevToDev.AddMoney(amount);
            else output.WriteLine("unknown devtodev command: " + what);
            // The step runs even after an unknown subcommand.
            EngineLoop.Step();
        }

        /// <summary>The level-event SDK's debug panel: "lose" raises its lose-level hook, "win" its win-level hook.</summary>
        void Level(string what)
        {
            if (what == "lose") LevelEvents.OnLoseLevel?.Invoke();
            else if (what == "win") GamevOverUIController.OnWinLevel?.Invoke();
            else output.WriteLine("unknown level command: " + what);
            EngineLoop.Step();
        }

        /// <summary>A finger on the control, held down the seconds, then lifted.</summary>
        void Hold(string name, float seconds)
        {
            GameObject go = FindActive(name);
            if (go == null)
            {
                output.WriteLine(name + ": not active");
                return;
            }
            // The control's world position with z dropped serves as the pointer's screen position
            // for both press and release.
            Vector2 at = go.transform.position;
            Send<IPointerDownHandler>(go, at, (h, data) => h.OnPointerDown(data));
            Wait(seconds);
            Send<IPointerUpHandler>(go, at, (h, data) => h.OnPointerUp(data));
            EngineLoop.Step();
        }

        /// <summary>The pointer event at the screen point, to the enabled handlers on the control, as the event system sends it.</summary>
        static void Send<T>(GameObject go, Vector2 at, Action<T, PointerEventData> call)
        {
            // A fresh PointerEventData each call carries only the position, so nothing from the
            // press is passed on to the drag or release.
            var data = new PointerEventData(EventSystem.current) { position = at };
            foreach (T handler in go.GetComponents<T>())
                if (((Behaviour)(object)handler).isActiveAndEnabled) call(handler, data);
        }

        /// <summary>The movement stick's handle dragged by X and Y times its MovementRange, held the seconds, then let go.</summary>
        void Stick(float x, float y, float seconds)
        {
            GameObject go = FindActive("MoveJoystick");
            // With no active joystick the range is 0 and DragControl reports it; with
            // MovementRange 100, "stick 1 0 2" pushes the handle 100 pixels right for two seconds.
            int range = go != null ? go.GetComponent<Joystick>().MovementRange : 0;
            DragControl(go, "MoveJoystick", x * range, y * range, seconds);
        }

        /// <summary>A finger put down on the control, dragged (dx, dy) pixels, held there the seconds, then lifted.</summary>
        void DragControl(GameObject go, string name, float dx, float dy, float seconds)
        {
            if (go == null)
            {
                output.WriteLine(name + ": not active");
                // Waiting anyway keeps the timing of later commands unchanged when the control is
                // missing.
                Wait(seconds);
                return;
            }
            Vector2 start = go.transform.position;
            Vector2 to = start + new Vector2(dx, dy);
            Send<IPointerDownHandler>(go, start, (h, data) => h.OnPointerDown(data));
            // A single drag event jumps straight to the end point, where the finger then stays for
            // the given seconds.
            Send<IDragHandler>(go, to, (h, data) => h.OnDrag(data));
            Wait(seconds);
            Send<IPointerUpHandler>(go, to, (h, data) => h.OnPointerUp(data));
            EngineLoop.Step();
        }

        /// <summary>One finger on the screen, moved by (dx, dy) pixels over the seconds, then lifted.</summary>
        void Drag(float dx, float dy, float seconds)
        {
            int steps = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime));
            // dx 100 over 0.1 s at a 0.02 step gives 5 steps of 20 pixels, ending 100 pixels right
            // of the centre.
            Vector2 step = new Vector2(dx / steps, dy / steps);
            Vector2 at = new Vector2(Screen.width / 2f, Screen.height / 2f);
            for (int i = 0; i < steps; i++)
            {
                at += step;
                // Every touch has the Moved phase, and the first is already one step from the
                // centre.
                Input.SetTouches(new Touch { position = at, deltaPosition = step, phase = TouchPhase.Moved });
                EngineLoop.Step();
            }
            // An empty touch list is the finger lifting.
            Input.SetTouches();
            EngineLoop.Step();
        }

        /// <summary>Two fingers on the screen, spread apart by d pixels (drawn together when negative) over the seconds, then lifted.</summary>
        void Pinch(float d, float seconds)
        {
            int steps = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime));
            Vector2 middle = new Vector2(Screen.width / 2f, Screen.height / 2f);
            // The two fingers start half a screen height apart, placed symmetrically left and
            // right of the centre.
            Vector2 half = new Vector2(Screen.height / 4f, 0f);
            // Each finger moves d/steps/2 per step, so the gap changes by d in all; d 200 over 4
            // steps moves each finger 25 pixels per step.
            Vector2 step = new Vector2(d / steps / 2f, 0f);
            for (int i = 0; i < steps; i++)
            {
                half += step;
                Input.SetTouches(new Touch { position = middle + half, deltaPosition = step, phase = TouchPhase.Moved, fingerId = 0 },
                    new Touch { position = middle - half, deltaPosition = -step, phase = TouchPhase.Moved, fingerId = 1 });
                EngineLoop.Step();
            }
            Input.SetTouches();
            EngineLoop.Step();
        }

        void Walk(string name)
        {
            GameObject target = FindActive(name);
            GameObject hero = GameObject.FindWithTag("Player");
            if (target == null || hero == null)
            {
                output.WriteLine(target == null ? name + ": not active" : "no hero to walk");
                return;
            }
            GameObject stick = FindActive("MoveJoystick");
            if (stick == null)
            {
                output.WriteLine("MoveJoystick: not active");
                return;
            }
            Vector2 start = stick.transform.position;
            int range = stick.GetComponent<Joystick>().MovementRange;
            Send<IPointerDownHandler>(stick, start, (h, data) => h.OnPointerDown(data));
            // The loop gives up after 60 seconds of fixed steps.
            for (float t = 0f; t < 60f; t += Time.fixedDeltaTime)
            {
                // Stops if the target or hero is destroyed or the stick is hidden, for example by
                // a scene change.
                if (target == null || hero == null || !stick.activeInHierarchy) break;
                Vector3 d = target.transform.position - hero.transform.position;
                // Height is ignored, so only distance on the ground counts toward ReachDistance.
                d.y = 0f;
                if (d.magnitude <= ReachDistance) break;
                // The stick steers as the camera faces.
                Transform cam = vThirdPersonCamera.instance != null ? vThirdPersonCamera.instance.transform : null;
                Vector3 heading = cam != null ? new Vector3(cam.forward.x, 0f, cam.forward.z) : Vector3.zero;
                // Rotates the world direction into the camera's frame: with the camera facing +x,
                // a target along +x becomes (0, 0, 1), which is stick up.
                if (heading.sqrMagnitude > 0f) d = Quaternion.Inverse(Quaternion.LookRotation(heading)) * d;
                d = d.normalized;
                // Full deflection each step: the frame's x drives the stick's x and its z drives
                // the stick's y.
                Send<IDragHandler>(stick, start + new Vector2(d.x, d.z) * range, (h, data) => h.OnDrag(data));
                EngineLoop.Step();
            }
            // The release is sent at the stick's starting point, centring the handle.
            Send<IPointerUpHandler>(stick, start, (h, data) => h.OnPointerUp(data));
            EngineLoop.Step();
            if (hero != null) output.WriteLine("hero at " + hero.transform.position);
        }
    }
}
