/*
 * Walks an XPath navigator tree and hands attribute nodes to the helpers `b` and `c` in a fixed
 * order, so the order of calls sets the order of the output. `Execute2` picks one of two sequences
 * by the value "1.0" or "1.1" of one root attribute. The templates follow the same pattern for
 * other nodes. Child elements are passed to `ci` through `ApplyToChildren`, after the node's own
 * attributes. Attributes and elements are looked up by atomized name index through the runtime.
 */
using System;
using System.Xml.Xsl.Runtime;
using System.Xml.XPath;

public static partial class cadenaoriginal_3_2
{
    /// <summary>
    /// Only the values "1.0" and "1.1" of the attribute at index 117 lead anywhere; if that
    /// attribute is absent or has any other value, nothing is emitted.
    /// </summary>
    private static void Execute2(XmlQueryRuntime runtime, XPathNavigator root)
    {
        XmlQueryOutput output = runtime.Output;
        if (HasAttributeValue(runtime, root, 117, "1.0"))
        {
            // In the "1.0" branch, attributes of child elements are also read directly through
            // `ChildAttributeSequence`, instead of being passed to `ci`.
            b(runtime, AttributeSequence(runtime, root, 117));
            b(runtime, AttributeSequence(runtime, root, 118));
            b(runtime, AttributeSequence(runtime, root, 119));
            b(runtime, AttributeSequence(runtime, root, 75));
            b(runtime, AttributeSequence(runtime, root, 120));
            c(runtime, AttributeSequence(runtime, root, 121));
            c(runtime, AttributeSequence(runtime, root, 127));
            c(runtime, AttributeSequence(runtime, root, 128));
            b(runtime, ChildAttributeSequence(runtime, root, 143, 144));
            b(runtime, ChildAttributeSequence(runtime, root, 143, 145));
            b(runtime, ChildAttributeSequence(runtime, root, 146, 147));
        }
        else if (HasAttributeValue(runtime, root, 117, "1.1"))
        {
            // The "1.1" branch reads more root attributes and mixes `b` and `c` differently from
            // the "1.0" branch, for example at index 118.
            b(runtime, AttributeSequence(runtime, root, 117));
            c(runtime, AttributeSequence(runtime, root, 118));
            b(runtime, AttributeSequence(runtime, root, 119));
            b(runtime, AttributeSequence(runtime, root, 75));
            b(runtime, AttributeSequence(runtime, root, 120));
            c(runtime, AttributeSequence(runtime, root, 121));
            b(runtime, AttributeSequence(runtime, root, 122));
            b(runtime, AttributeSequence(runtime, root, 123));
            b(runtime, AttributeSequence(runtime, root, 124));
            b(runtime, AttributeSequence(runtime, root, 125));
            c(runtime, AttributeSequence(runtime, root, 126));
            c(runtime, AttributeSequence(runtime, root, 127));
            c(runtime, AttributeSequence(runtime, root, 128));
            c(runtime, AttributeSequence(runtime, root, 129));
            c(runtime, AttributeSequence(runtime, root, 130));
            c(runtime, AttributeSequence(runtime, root, 131));
            c(runtime, AttributeSequence(runtime, root, 132));
            c(runtime, AttributeSequence(runtime, root, 133));
            b(runtime, AttributeSequence(runtime, root, 134));
            c(runtime, AttributeSequence(runtime, root, 135));
            c(runtime, AttributeSequence(runtime, root, 136));
            c(runtime, AttributeSequence(runtime, root, 137));
            // These four calls come after all root attributes, so anything produced for child
            // elements follows them in the output, grouped by element name in this order.
            ApplyToChildren(runtime, root, 138);
            ApplyToChildren(runtime, root, 140);
            ApplyToChildren(runtime, root, 141);
            ApplyToChildren(runtime, root, 142);
        }
    }

    /// <summary>
    /// Emits two attributes of the node, then passes each matching child element to `ci`.
    /// </summary>
    private static void Template10(XmlQueryRuntime runtime, XPathNavigator node)
    {
        XmlQueryOutput output = runtime.Output;
        b(runtime, AttributeSequence(runtime, node, 144));
        b(runtime, AttributeSequence(runtime, node, 145));
        ApplyToChildren(runtime, node, 148);
    }

    /// <summary>
    /// Emits five attributes of the node in a fixed order and does not descend into children.
    /// </summary>
    private static void Template11(XmlQueryRuntime runtime, XPathNavigator node)
    {
        XmlQueryOutput output = runtime.Output;
        b(runtime, AttributeSequence(runtime, node, 149));
        b(runtime, AttributeSequence(runtime, node, 150));
        b(runtime, AttributeSequence(runtime, node, 114));
        b(runtime, AttributeSequence(runtime, node, 151));
        b(runtime, AttributeSequence(runtime, node, 152));
    }

    private static void Template12(XmlQueryRuntime runtime, XPathNavigator node)
    {
        XmlQueryOutput output = runtime.Output;
        b(runtime, AttributeSequence(runtime, node, 144));
        b(runtime, AttributeSequence(runtime, node, 145));
        ApplyToChildren(runtime, node, 153);
    }

    /// <summary>
    /// The comparison is exact and ordinal, so " 1.0" or "1.00" does not match, and a missing
    /// attribute gives false.
    /// </summary>
    private static bool HasAttributeValue(XmlQueryRuntime runtime, XPathNavigator node, int nameIndex, string value)
    {
        XPathNavigator attribute = SyncToNavigator(null, node);
        return attribute.MoveToAttribute(runtime.GetAtomizedName(nameIndex), runtime.GetAtomizedName(1)) && string.Equals(attribute.Value, value);
    }

    private static XmlQueryNodeSequence AttributeSequence(XmlQueryRuntime runtime, XPathNavigator node, int nameIndex)
    {
        // The returned sequence holds zero or one node, so `b` and `c` receive an empty sequence
        // when the attribute is absent.
        XmlQueryNodeSequence sequence = XmlQueryNodeSequence.CreateOrReuse(null);
        XPathNavigator attribute = SyncToNavigator(null, node);
        if (attribute.MoveToAttribute(runtime.GetAtomizedName(nameIndex), runtime.GetAtomizedName(1)))
        {
            // `AddClone` stores a copy of the navigator's position, so the node stays fixed in the
            // sequence.
            sequence.AddClone(attribute);
        }
        return sequence;
    }

    /// <summary>
    /// Collects the named attribute from every child element with the given name, in document
    /// order; for example, three such children where two carry the attribute give a sequence of two
    /// nodes.
    /// </summary>
    private static XmlQueryNodeSequence ChildAttributeSequence(XmlQueryRuntime runtime, XPathNavigator node, int elementIndex, int nameIndex)
    {
        XmlQueryNodeSequence sequence = XmlQueryNodeSequence.CreateOrReuse(null);
        XPathNavigator attribute = null;
        ElementContentIterator iter = default(ElementContentIterator);
        iter.Create(node, runtime.GetAtomizedName(elementIndex), runtime.GetAtomizedName(139));
        while (iter.MoveNext())
        {
            // Passes the previous navigator back in, so one navigator is repositioned on each
            // child instead of starting from null every time.
            attribute = SyncToNavigator(attribute, iter.Current);
            if (attribute.MoveToAttribute(runtime.GetAtomizedName(nameIndex), runtime.GetAtomizedName(1)))
            {
                sequence.AddClone(attribute);
            }
        }
        return sequence;
    }

    /// <summary>
    /// Calls `ci` once for each child element with the given name, in document order; with no
    /// match, nothing is called.
    /// </summary>
    private static void ApplyToChildren(XmlQueryRuntime runtime, XPathNavigator node, int elementIndex)
    {
        ElementContentIterator iter = default(ElementContentIterator);
        iter.Create(node, runtime.GetAtomizedName(elementIndex), runtime.GetAtomizedName(139));
        while (iter.MoveNext())
        {
            ci(runtime, iter.Current);
        }
    }
}
