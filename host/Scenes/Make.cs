using System;
using Invector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>What a scene file holds, made in code: objects, components, texts, buttons and blank art.</summary>
    public static class Make
    {
        public static GameObject Object(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            return Object(name, parent, active).AddComponent<T>();
        }

        public static GameObject Ui(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            Text t = Ui(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent, bool active = true)
        {
            Image image = Ui(name, parent, active).AddComponent<Image>();
            image.sprite = Sprite();
            return image;
        }

        /// <summary>A button whose onClick calls what the game's UI would call.</summary>
        public static Button Button(string name, Transform parent, UnityAction onClick, string label = null)
        {
            Button b = Ui(name, parent).AddComponent<Button>();
            b.gameObject.AddComponent<Image>();
            if (onClick != null) b.onClick.AddListener(onClick);
            if (label != null) Text("Text", b.transform, label);
            return b;
        }

        /// <summary>The scene's main camera with its audio listener.</summary>
        public static Camera MainCamera(string name = "Main Camera")
        {
            GameObject go = Object(name);
            go.tag = "MainCamera";
            go.AddComponent<AudioListener>();
            return go.AddComponent<Camera>();
        }

        /// <summary>
        /// A melee bot as the game's enemy prefabs hold it: tagged "Enemy", a solid collider, a kinematic
        /// body, a navigation agent, the AI (chases at 2.5, hits every 2 seconds), a weapon child that
        /// hits for damage, and a health bar.
        /// </summary>
        public static v_AIController MeleeBot(string name, Vector3 position, float health, float detect, int damage, string weapon = "Fist")
        {
            GameObject bot = Object(name);
            bot.tag = "Enemy";
            bot.transform.position = position;
            bot.AddComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
            bot.AddComponent<Rigidbody>().isKinematic = true;
            bot.AddComponent<UnityEngine.AI.NavMeshAgent>();
            v_AIController ai = bot.AddComponent<v_AIController>();
            ai.maxHealth = health;
            ai.maxDetectDistance = detect;
            ai.chaseSpeed = 2.5f;
            ai.attackInterval = 2f;
            vMeleeWeapon hand = Add<vMeleeWeapon>(weapon, bot.transform);
            hand.damage = new vDamage(damage);
            hand.staminaCost = 0f;
            bot.AddComponent<vMeleeManager>().rightWeapon = hand;
            Add<v_SpriteHealth>("HealthSprite", bot.transform);
            return ai;
        }

        /// <summary>Blank placeholder art.</summary>
        public static Sprite Sprite(string name = "blank")
        {
            Sprite s = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        public static T Asset<T>(Action<T> fill = null) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            fill?.Invoke(asset);
            return asset;
        }
    }
}
