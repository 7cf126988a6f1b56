/*
 * Builds soldier behaviour trees from XML text and caches one prototype tree per name, then hands
 * each caller its own clone. On a cache miss NewBehaviour calls _Load, which reads the text,
 * parses the XML and builds nodes recursively through _CreateNode. _CreateNode resolves the
 * element's type with _FindType, builds the node through reflection in _Construct, and converts
 * attribute strings with _Parse. Dispose frees only the cached prototypes; each clone belongs to
 * its caller and is freed through DestroyBehaviour.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using UnityEngine;
using ME.AI.BT;
using ME.AI.BT.Generic;
using ME.Assets;

namespace ME.Entity
{
    /// <summary>
    /// Behaviour trees of soldiers, read from XML files under the library path and kept as
    /// prototypes; NewBehaviour hands out a clone. An element names a node class of
    /// ME.Entity.SoldierBehaviour (or Sequence, Parallel, RandomSelect) and its attributes the
    /// constructor's parameters by name, e.g.
    /// &lt;Sequence repeat="-1"&gt;&lt;PeroidIdle clip="idle" time="4"/&gt;&lt;/Sequence&gt;.
    /// Child elements become the children of a composite node.
    /// </summary>
    public class SoldierBehaviourLib : IDisposable
    {
        /// <summary>
        /// The element name is appended to this prefix, so the trailing dot is required; for
        /// example, "PeroidIdle" becomes "ME.Entity.SoldierBehaviour.PeroidIdle".
        /// </summary>
        private const string NodeNamespace = "ME.Entity.SoldierBehaviour.";

        /// <summary>
        /// The prefix is joined to the tree name with no separator, so "ai/" plus "guard" reads
        /// "ai/guard"; a prefix without a trailing separator runs straight into the name.
        /// </summary>
        private string _path;
        /// <summary>
        /// Holds successful loads only, keyed by tree name; these trees are never returned
        /// themselves, only their clones.
        /// </summary>
        private Dictionary<string, Root<PlanetSoldier>> _prototypes = new Dictionary<string, Root<PlanetSoldier>>();

        public SoldierBehaviourLib(string path)
        {
            _path = path;
        }

        public string path
        {
            get { return _path; }
        }

        /// <summary>
        /// Null when the tree cannot be loaded; a failed name is retried on the next call.
        /// </summary>
        public Root<PlanetSoldier> NewBehaviour(string name)
        {
            // A null or empty name returns null without looking at or changing the cache.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Root<PlanetSoldier> proto;
            if (!_prototypes.TryGetValue(name, out proto))
            {
                proto = _Load(name);
                if (proto == null)
                {
                    return null;
                }
                // TryGetValue has just missed, so Add cannot throw on a duplicate key here.
                _prototypes.Add(name, proto);
            }
            // Each call gets a fresh clone, so soldiers don't share node state with each other or
            // with the prototype; the caller should pass it back to DestroyBehaviour.
            return (Root<PlanetSoldier>)proto.Clone();
        }

        public void DestroyBehaviour(Root<PlanetSoldier> be)
        {
            if (be != null)
            {
                // Release runs before Dispose; a null tree is ignored.
                be.Release();
                be.Dispose();
            }
        }

        public void Dispose()
        {
            // Only the prototypes are disposed. Clones already handed out are not tracked, and
            // after Clear the next NewBehaviour reloads from text.
            foreach (var proto in _prototypes.Values)
            {
                proto.Dispose();
            }
            _prototypes.Clear();
        }

        private Root<PlanetSoldier> _Load(string name)
        {
            string text = TextAssetReader.Read(_path + name);
            // Missing or empty text returns null without logging anything.
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            // Any XML, lookup or constructor failure is caught here, logged with the tree name and
            // turned into null, so NewBehaviour never caches a broken tree.
            try
            {
                var doc = new XmlDocument();
                doc.LoadXml(text);
                XmlElement top = doc.DocumentElement;
                // A "behaviour" root element may wrap the top node.
                if (top != null && top.Name == "behaviour")
                {
                    // Only the first child element is used; later siblings of the wrapper's first
                    // element are ignored.
                    top = _FirstElement(top);
                }
                if (top == null)
                {
                    return null;
                }
                return new Root<PlanetSoldier>(name, _CreateNode(top));
            }
            catch (Exception exp)
            {
                Debug.LogError(string.Format("behaviour {0}: {1}", name, exp.Message));
                return null;
            }
        }

        private static XmlElement _FirstElement(XmlElement parent)
        {
            // Text, whitespace and comment nodes are skipped, so leading whitespace doesn't hide
            // the first element.
            foreach (XmlNode child in parent.ChildNodes)
            {
                var element = child as XmlElement;
                if (element != null)
                {
                    return element;
                }
            }
            return null;
        }

        private static IBehaviourNode<PlanetSoldier> _CreateNode(XmlElement element)
        {
            Type type = _FindType(element.Name);
            if (type == null)
            {
                throw new InvalidDataException("unknown node " + element.Name);
            }
            // The node is built from its own attributes before any children are attached.
            var node = (IBehaviourNode<PlanetSoldier>)_Construct(type, element);
            var composite = node as ICompositeNode<PlanetSoldier>;
            foreach (XmlNode child in element.ChildNodes)
            {
                var childElement = child as XmlElement;
                if (childElement == null)
                {
                    continue;
                }
                // A node that is not a composite throws as soon as it has a child element; text
                // inside it is ignored.
                if (composite == null)
                {
                    throw new InvalidDataException(element.Name + " takes no children");
                }
                // Recursion follows the XML depth, and children are added in document order.
                composite.AddChildNode(_CreateNode(childElement));
            }
            return node;
        }

        private static Type _FindType(string name)
        {
            // These three composites are generic over PlanetSoldier and their type names differ
            // from the element names, so the namespace lookup below cannot find them.
            switch (name)
            {
                case "Sequence": return typeof(SequenceNode<PlanetSoldier>);
                case "Parallel": return typeof(ParallelNode<PlanetSoldier>);
                case "RandomSelect": return typeof(RandomSelectNode<PlanetSoldier>);
            }
            // Searches only this class's assembly. An unknown name, a type that doesn't implement
            // the node interface, or an abstract type gives null, which _CreateNode reports as an
            // unknown node.
            Type type = typeof(SoldierBehaviourLib).Assembly.GetType(NodeNamespace + name);
            return type != null && typeof(IBehaviourNode<PlanetSoldier>).IsAssignableFrom(type) && !type.IsAbstract ? type : null;
        }

        /// <summary>
        /// Uses the public constructor whose parameters are all given as attributes, preferring
        /// the one with most parameters; a "repeat" left out counts as 1.
        /// </summary>
        private static object _Construct(Type type, XmlElement element)
        {
            // For example, with constructors (clip) and (clip, time), the element clip="idle"
            // time="4" fits both and the two-parameter one is chosen. On equal length the first
            // one found is kept, because only a strictly larger count replaces it.
            ConstructorInfo best = null;
            foreach (var ctor in type.GetConstructors())
            {
                bool fits = true;
                foreach (var p in ctor.GetParameters())
                {
                    // A parameter fits if there is an attribute of the same name (matched
                    // case-sensitively), if it is named repeat, or if it has a default value.
                    if (!element.HasAttribute(p.Name) && p.Name != "repeat" && !p.HasDefaultValue)
                    {
                        fits = false;
                        break;
                    }
                }
                if (fits && (best == null || ctor.GetParameters().Length > best.GetParameters().Length))
                {
                    best = ctor;
                }
            }
            if (best == null)
            {
                throw new InvalidDataException("no constructor of " + element.Name + " fits its attributes");
            }
            var parameters = best.GetParameters();
            var args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                var p = parameters[i];
                // Each argument comes from, in order of preference, the attribute, the parameter's
                // default value, or otherwise 1, since by the fit test only repeat can reach the
                // last case.
                if (element.HasAttribute(p.Name))
                {
                    args[i] = _Parse(p.ParameterType, element.GetAttribute(p.Name));
                }
                else if (p.HasDefaultValue)
                {
                    args[i] = p.DefaultValue;
                }
                else
                {
                    // This is a boxed int.
                    args[i] = 1;
                }
            }
            // An exception thrown inside the constructor reaches _Load wrapped by reflection and
            // is logged there.
            return best.Invoke(args);
        }

        private static object _Parse(Type type, string value)
        {
            if (type.IsEnum)
            {
                // "|" becomes "," so flag lists parse as a combined value, ignoring case; for
                // example, "ground|air" gives Ground | Air, which is 0x03.
                return Enum.Parse(type, value.Replace('|', ','), true);
            }
            if (type == typeof(string))
            {
                return value;
            }
            if (type == typeof(bool))
            {
                // Only "1" or "true" in any case gives true; anything else, such as "yes", gives
                // false.
                return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
            }
            // Parsing uses the invariant culture, so "4.5" reads with a dot; an unparsable value
            // throws, and _Load catches it.
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
