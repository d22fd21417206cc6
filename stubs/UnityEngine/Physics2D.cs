// Stand-in for Unity's 2D physics: circle colliders, overlap queries, trigger enter/exit messages, layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual float worldRadius => 0f;

        internal Vector2 centre => transform.position;

        internal bool Touches(Vector2 point, float radius)
        {
            return Vector2.Distance(centre, point) <= worldRadius + radius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        // Scaled by the larger of the object's x and y scale
        internal override float worldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

        // "Default" is 0; every other name gets its own number from 8 on
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
            {
                // An unknown name gets a new number (the first 8, from a Count of 1 plus 7, the
                // next 9), unlike Unity, which returns -1 for a name not set up as a layer and has
                // fixed built-in layers such as UI at 5.
                layer = layers.Count + 7;
                layers[layerName] = layer;
            }
            return layer;
        }
    }

    public static class Physics2D
    {
        // Pairs touching since an earlier step, the earlier added collider first
        internal static readonly List<(Collider2D, Collider2D)> contacts = new List<(Collider2D, Collider2D)>();

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            Collider2D[] found = Query(point, 0f, layerMask, true);
            return found.Length > 0 ? found[0] : null;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            Collider2D[] found = Query(point, radius, layerMask, true);
            return found.Length > 0 ? found[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Query(point, radius, layerMask, false);
        }

        static Collider2D[] Query(Vector2 point, float radius, int layerMask, bool firstOnly)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D collider in Colliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && collider.Touches(point, radius))
                {
                    found.Add(collider);
                    if (firstOnly)
                    {
                        break;
                    }
                }
            }
            return found.ToArray();
        }

        // Active, enabled colliders in add order
        static List<Collider2D> Colliders()
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Component component in Player.components)
            {
                Collider2D collider = component as Collider2D;
                if (collider != null && collider.enabled && collider.gameObject.activeInHierarchy)
                {
                    found.Add(collider);
                }
            }
            return found;
        }

        static bool Alive(Collider2D collider) => !collider.destroyed && collider.gameObject.activeInHierarchy;

        // One step: exits for pairs that ended, then enters for new pairs (one of each pair a trigger).
        // No message goes to or about an object made inactive earlier in this step.
        internal static void Simulate()
        {
            List<Collider2D> colliders = Colliders();
            HashSet<Collider2D> atStart = new HashSet<Collider2D>(colliders);
            List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    // Pairs here need no Rigidbody2D and ignore layers, unlike Unity, where
                    // trigger messages need a Rigidbody2D on one side and the 2D layer collision
                    // matrix can exclude pairs.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Touches(b.centre, b.worldRadius))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            HashSet<(Collider2D, Collider2D)> before = new HashSet<(Collider2D, Collider2D)>(contacts);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>(touching);
            List<(Collider2D, Collider2D)> ended = contacts.FindAll(pair => !now.Contains(pair));
            contacts.RemoveAll(pair => !now.Contains(pair));

            foreach ((Collider2D a, Collider2D b) in ended)
            {
                SendExit(a, b, atStart);
                SendExit(b, a, atStart);
            }
            foreach ((Collider2D a, Collider2D b) pair in touching)
            {
                if (before.Contains(pair) || !Alive(pair.a) || !Alive(pair.b))
                {
                    continue;
                }
                contacts.Add(pair);
                SendEnter(pair.a, pair.b);
                SendEnter(pair.b, pair.a);
            }
        }

        static void SendEnter(Collider2D receiver, Collider2D other)
        {
            foreach (Component component in receiver.gameObject.components.ToArray())
            {
                if (component is MonoBehaviour && Alive(receiver) && Alive(other))
                {
                    Player.Send((MonoBehaviour)component, "OnTriggerEnter2D", other);
                }
            }
        }

        // To the side still active; about the other only if it did not go inactive during this step
        static void SendExit(Collider2D receiver, Collider2D other, HashSet<Collider2D> atStart)
        {
            foreach (Component component in receiver.gameObject.components.ToArray())
            {
                if (component is MonoBehaviour && Alive(receiver) && (!atStart.Contains(other) || Alive(other)))
                {
                    Player.Send((MonoBehaviour)component, "OnTriggerExit2D", other);
                }
            }
        }
    }
}
