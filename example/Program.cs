// The engine's part for a user: builds GameObjects and runs frames from commands, one a line,
// read from standard input or from the file given as the argument.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// The assembly that holds the game's classes. TypeOf searches it before UnityEngine's
    /// assembly.
    /// </summary>
    static readonly Assembly game = typeof(PlayerManager).Assembly;

    /// <summary>
    /// Each line runs on its own. An exception prints "error: &lt;line&gt;: &lt;message&gt;" and
    /// reading goes on with the next line, so one bad command does not end a script.
    /// </summary>
    public static void Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            try
            {
                // RemoveEmptyEntries makes runs of spaces act as one separator.
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // Reflection wraps an exception thrown inside an invoked method in a
                // TargetInvocationException, so the inner one is shown to give the member's own
                // message.
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.WriteLine("error: " + line + ": " + inner.Message);
            }
        }
    }

    /// <summary>
    /// The first word picks the command. A command given too few words throws
    /// IndexOutOfRangeException, which Main reports like any other error.
    /// </summary>
    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "new":
                GameObject g = new GameObject(w[1]);
                if (w.Length > 2)
                {
                    // With worldPositionStays false, the new object's local position, rotation and
                    // scale are kept under the parent.
                    g.transform.SetParent(Find(w[2]).transform, false);
                }
                break;
            case "tag":
                Find(w[1]).tag = w[2];
                break;
            case "active":
                Find(w[1]).SetActive(bool.Parse(w[2]));
                break;
            case "add":
                // The optional fourth word is the Animator state name. It is used only for a state
                // machine behaviour and defaults to the class name.
                Add(Find(w[1]), TypeOf(w[2]), w.Length > 3 ? w[3] : w[2]);
                break;
            case "set":
                // Every word after the path becomes a value, so arrays and lists can take several.
                Set(w[1], w.Skip(2).ToArray());
                break;
            case "call":
                Call(w[1], w.Skip(2).ToArray());
                break;
            case "send":
                Send(w);
                break;
            case "frames":
                Engine.Run(int.Parse(w[1]));
                break;
            case "print":
                object owner;
                // Member also returns the object that holds the final member, which Get needs to
                // read it.
                MemberInfo member = Member(w[1], out owner);
                Console.WriteLine(w[1] + " = " + Show(Get(member, owner)));
                break;
            case "prefs":
                if (w.Length > 2)
                {
                    // The value words are joined back with single spaces so a saved string may
                    // contain spaces.
                    SetPref(w[1], string.Join(" ", w.Skip(2)));
                }
                else
                {
                    Console.WriteLine(w[1] + " = " + PlayerPrefs.Describe(w[1]));
                }
                break;
            case "axis":
                // The axis value is parsed with the invariant culture, so "0.5" reads the same
                // under any system locale.
                CrossPlatformInputManager.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
                break;
            case "screen":
                Screen.width = int.Parse(w[1]);
                Screen.height = int.Parse(w[2]);
                break;
            default:
                throw new ArgumentException("unknown command " + w[0]);
        }
    }

    static GameObject Find(string name)
    {
        // Find throws instead of returning null, so every command that names an object fails with
        // "no object <name>".
        GameObject g = Engine.FindAny(name);
        if (g == null)
        {
            throw new ArgumentException("no object " + name);
        }
        return g;
    }

    static Type TypeOf(string name)
    {
        // Matching uses the simple class name only, so namespaces are ignored. The first match
        // wins, with the game's classes ahead of the engine's.
        Type t = game.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()).FirstOrDefault(x => x.Name == name);
        if (t == null)
        {
            throw new ArgumentException("no class " + name);
        }
        return t;
    }

    // A state machine behaviour goes on the object's Animator, in the named state.
    static void Add(GameObject g, Type type, string state)
    {
        // Behaviours are built with Activator rather than AddComponent. An Animator is added first
        // if the object lacks one.
        if (typeof(StateMachineBehaviour).IsAssignableFrom(type))
        {
            Animator animator = g.GetComponent<Animator>() ?? g.AddComponent<Animator>();
            animator.AddBehaviour(state, (StateMachineBehaviour)Activator.CreateInstance(type));
            return;
        }
        g.AddComponent(type);
    }

    static object Component(GameObject g, string name)
    {
        Type type = TypeOf(name);
        // A normal component is looked for first. Only if none is found are the Animator's state
        // machine behaviours searched for one of that type.
        object c = g.GetComponent(type);
        if (c == null && g.GetComponent<Animator>() != null)
        {
            c = g.GetComponent<Animator>().GetBehaviours<StateMachineBehaviour>().FirstOrDefault(b => type.IsInstanceOfType(b));
        }
        if (c == null)
        {
            throw new ArgumentException(g.name + " has no " + name);
        }
        return c;
    }

    /// <summary>
    /// The path must hold at least object, component and field. For example,
    /// "Player.PlayerAtts.Guns.0.name" reads the Guns list, takes element 0, then finds "name" on
    /// that GameObject. The last member found and its owner are returned.
    /// </summary>
    static MemberInfo Member(string path, out object owner)
    {
        string[] p = path.Split('.');
        owner = Component(Find(p[0]), p[1]);
        // A longer path goes into a field's own fields, as the inspector shows a nested class,
        // and a number picks an element of an array or list.
        MemberInfo m = Field(owner, p[2], path);
        for (int i = 3; i < p.Length; i++)
        {
            owner = Get(m, owner);
            int index;
            // A number segment is taken as an index only when the current value is a list. The
            // index then consumes its own segment, so it must be followed by a field name.
            if (owner is IList && int.TryParse(p[i], out index))
            {
                owner = ((IList)owner)[index];
                i++;
            }
            m = Field(owner, p[i], path);
        }
        return m;
    }

    static MemberInfo Field(object owner, string name, string path)
    {
        BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        // Walking up the base types finds private members that GetField on a derived type does not
        // return. At each level a field is preferred over a property of the same name.
        for (Type t = owner.GetType(); t != null; t = t.BaseType)
        {
            MemberInfo m = (MemberInfo)t.GetField(name, flags) ?? t.GetProperty(name, flags);
            if (m != null)
            {
                return m;
            }
        }
        throw new ArgumentException("no field " + path);
    }

    static object Get(MemberInfo m, object owner)
    {
        // The member is assumed to be a field or a property, because Field returns nothing else.
        return m is FieldInfo ? ((FieldInfo)m).GetValue(owner) : ((PropertyInfo)m).GetValue(owner);
    }

    static void Set(string path, string[] values)
    {
        object owner;
        MemberInfo m = Member(path, out owner);
        // The declared type of the field or property decides how the words are converted.
        Type type = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
        object value = Convert(values, type);
        if (m is FieldInfo)
        {
            ((FieldInfo)m).SetValue(owner, value);
        }
        else
        {
            ((PropertyInfo)m).SetValue(owner, value);
        }
    }

    /// <summary>
    /// Arrays get one element per word, so "set X.PlayerAtts.maxMagz 30 90" gives an int[2] of {30,
    /// 90]. A generic list is created fresh and filled. Any other type gets its words joined with
    /// spaces and is converted as one value.
    /// </summary>
    static object Convert(string[] values, Type type)
    {
        if (type.IsArray)
        {
            Array a = Array.CreateInstance(type.GetElementType(), values.Length);
            for (int i = 0; i < values.Length; i++)
            {
                a.SetValue(Convert(values[i], type.GetElementType()), i);
            }
            return a;
        }
        if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
        {
            IList list = (IList)Activator.CreateInstance(type);
            foreach (string v in values)
            {
                list.Add(Convert(v, type.GetGenericArguments()[0]));
            }
            return list;
        }
        return Convert(string.Join(" ", values), type);
    }

    static object Convert(string value, Type type)
    {
        if (value.StartsWith("@"))
        {
            string[] p = value.Substring(1).Split('.');
            GameObject g = Find(p[0]);
            if (p.Length > 1)
            {
                return Component(g, p[1]);
            }
            return type == typeof(GameObject) ? g : type == typeof(Transform) ? (object)g.transform : g.GetComponent(type);
        }
        if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
        {
            // Vectors and colours are written as comma-separated numbers with no spaces. "1,2" as
            // a Vector3 becomes (1, 2, 0), and a colour's alpha defaults to 1.
            float[] f = value.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            if (type == typeof(Color))
            {
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
            }
            return type == typeof(Vector3) ? (object)new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0) : new Vector2(f[0], f[1]);
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, value);
        }
        // The word "new" builds a default instance of the type, for example a serializable data
        // class.
        if (value == "new")
        {
            return Activator.CreateInstance(type);
        }
        if (type == typeof(LayerMask))
        {
            return (LayerMask)int.Parse(value);
        }
        if (type == typeof(AudioClip))
        {
            return new AudioClip { name = value };
        }
        // Anything else goes through ChangeType with the invariant culture, so "0.5" reads as a
        // float and "true" as a bool.
        return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    static void Call(string path, string[] args)
    {
        string[] p = path.Split('.');
        object c = Component(Find(p[0]), p[1]);
        // Only instance methods are searched. The first one with the right name is taken if it has
        // at least as many parameters as there are arguments and all its extra parameters are
        // optional.
        MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
            .FirstOrDefault(x => x.Name == p[2] && x.GetParameters().Length >= args.Length && x.GetParameters().Skip(args.Length).All(q => q.IsOptional));
        if (m == null)
        {
            throw new ArgumentException("no method " + path);
        }
        ParameterInfo[] ps = m.GetParameters();
        // Missing trailing arguments are filled with their declared default values.
        object[] values = ps.Select((q, i) => i < args.Length ? Convert(args[i], q.ParameterType) : q.DefaultValue).ToArray();
        object result = m.Invoke(c, values);
        // An IEnumerator result from a MonoBehaviour is started as a coroutine, so it runs during
        // later frames.
        if (result is IEnumerator && c is MonoBehaviour)
        {
            ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
        }
        else if (m.ReturnType != typeof(void))
        {
            // Any other method that returns a value has its result printed through Show.
            Console.WriteLine(path + " returned " + Show(result));
        }
    }

    static void Send(string[] w)
    {
        GameObject g = Find(w[1]);
        object arg = null;
        if (w.Length > 3)
        {
            // The optional fourth word names the other object, with or without a leading @. That
            // object's Collider becomes the message argument. A message starting with OnCollision
            // gets the collider wrapped in a Collision.
            Collider other = Find(w[3].TrimStart('@')).GetComponent<Collider>();
            arg = w[2].StartsWith("OnCollision") ? (object)new Collision(other) : other;
        }
        g.SendMessage(w[2], arg);
    }

    // An engine object shows its name, even a Transform that lists its children.
    static string Show(object v)
    {
        // The engine's overloaded == makes a destroyed object compare equal to null, so such an
        // object prints "null".
        if (v == null || (v is Object && (Object)v == null))
        {
            return "null";
        }
        if (v is IEnumerable && !(v is string) && !(v is Object))
        {
            // Lists and arrays print their elements, space-separated and shown recursively.
            return string.Join(" ", ((IEnumerable)v).Cast<object>().Select(Show));
        }
        return v.ToString();
    }

    // A saved value, as an earlier run would have stored it: a whole number, a number with a
    // point, or text.
    static void SetPref(string key, string value)
    {
        int i;
        float f;
        // A whole number is tried first, so "3" is stored as an int. A value becomes a float only
        // when it contains a point, as in "2.5". Anything else, such as "abc", is stored as a
        // string.
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
        {
            PlayerPrefs.SetInt(key, i);
        }
        else if (value.Contains(".") && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
        {
            PlayerPrefs.SetFloat(key, f);
        }
        else
        {
            PlayerPrefs.SetString(key, value);
        }
    }
}
