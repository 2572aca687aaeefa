using System;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Xsl.Runtime;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;


[GeneratedCodeAttribute("System.Xml.Xsl.XslCompiledTransform", "2.0.0.0")]
public static partial class cadenaoriginal_3_2 {
    
    private static System.Type[] ebTypes;
    
    private static XPathNavigator SyncToNavigator(XPathNavigator current, XPathNavigator target) {
        if (current != null) {
            if (current.MoveTo(target)) {
                return current;
            }
        }
        return target.Clone();
    }
    
    private static void Execute(XmlQueryRuntime runtime) {
        Root(runtime);
    }
    
    private static void Root(XmlQueryRuntime runtime) {
        XmlQueryOutput output = runtime.Output;
        output.WriteStartRoot();
        ci(runtime, ((XPathNavigator)(runtime.ExternalContext.DefaultDataSource)));
        output.WriteEndRoot();
    }
    
    private static void WriteRequired(XmlQueryRuntime runtime, IList<XPathNavigator> valor) {
        XmlQueryOutput output = runtime.Output;
        output.WriteString("|");
        WriteNormalized(runtime, valor);
    }
    
    private static void WriteOptional(XmlQueryRuntime runtime, IList<XPathNavigator> valor) {
        XmlQueryOutput output = runtime.Output;
        if ((valor.Count == 0)) {
            return;
        }
        output.WriteString("|");
        WriteNormalized(runtime, valor);
    }
    
    private static void WriteNormalized(XmlQueryRuntime runtime, IList<XPathNavigator> values) {
        XmlQueryOutput output = runtime.Output;
        int index = 0;
        output.WriteString(XsltFunctions.NormalizeSpace((index >= values.Count ? string.Empty : values[index].Value)));
    }
    
    private static void ElementTemplate1(XmlQueryRuntime runtime, XPathNavigator context) {
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(0), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(2), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(3), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteOptional(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(4), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        ElementContentIterator children = default(ElementContentIterator);
        children.Create(context, runtime.GetAtomizedName(5), runtime.GetAtomizedName(6));
        while (children.MoveNext()) {
            ci(runtime, children.Current);
        }
    }
    
    private static void ElementTemplate2(XmlQueryRuntime runtime, XPathNavigator context) {
        ElementContentIterator children = default(ElementContentIterator);
        children.Create(context, runtime.GetAtomizedName(7), runtime.GetAtomizedName(6));
        while (children.MoveNext()) {
            ci(runtime, children.Current);
        }
    }
    
    private static void ElementTemplate3(XmlQueryRuntime runtime, XPathNavigator context) {
        ElementContentIterator children = default(ElementContentIterator);
        children.Create(context, runtime.GetAtomizedName(8), runtime.GetAtomizedName(6));
        while (children.MoveNext()) {
            ci(runtime, children.Current);
        }
    }
    
    private static void ElementTemplate4(XmlQueryRuntime runtime, XPathNavigator context) {
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(9), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(10), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(11), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(12), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(13), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(14), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(15), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(16), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(17), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        ElementContentIterator children = default(ElementContentIterator);
        children.Create(context, runtime.GetAtomizedName(18), runtime.GetAtomizedName(6));
        while (children.MoveNext()) {
            ci(runtime, children.Current);
        }
    }
    
    private static void ElementTemplate5(XmlQueryRuntime runtime, XPathNavigator context) {
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(19), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(20), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(17), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
    }
    
    private static void ElementTemplate6(XmlQueryRuntime runtime, XPathNavigator context) {
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(21), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(11), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(22), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(23), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(24), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
    }
    
    private static void ElementTemplate7(XmlQueryRuntime runtime, XPathNavigator context) {
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(25), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(24), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(23), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(26), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
    }
    
    private static void ElementTemplate8(XmlQueryRuntime runtime, XPathNavigator context) {
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(25), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(0), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
    }
    
    private static void ElementTemplate9(XmlQueryRuntime runtime, XPathNavigator context) {
        XmlQueryNodeSequence firstItemAttribute = null;
        XPathNavigator firstItemNavigator = null;
        XmlQueryNodeSequence secondItemAttribute = null;
        XPathNavigator secondItemNavigator = null;
        XmlQueryNodeSequence thirdItemAttribute = null;
        XPathNavigator thirdItemNavigator = null;
        ElementContentIterator groups = default(ElementContentIterator);
        ElementContentIterator items = default(ElementContentIterator);
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(25), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(27), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        {
            XmlQueryNodeSequence attribute = XmlQueryNodeSequence.CreateOrReuse(null);
            XPathNavigator navigator = SyncToNavigator(null, context);
            if (navigator.MoveToAttribute(runtime.GetAtomizedName(28), runtime.GetAtomizedName(1))) {
                attribute.AddClone(navigator);
            }
            WriteRequired(runtime, attribute);
        }
        groups.Create(context, runtime.GetAtomizedName(29), runtime.GetAtomizedName(30));
        while (groups.MoveNext()) {
            items.Create(groups.Current, runtime.GetAtomizedName(31), runtime.GetAtomizedName(30));
            while (items.MoveNext()) {
                firstItemAttribute = XmlQueryNodeSequence.CreateOrReuse(firstItemAttribute);
                firstItemNavigator = SyncToNavigator(firstItemNavigator, items.Current);
                if (firstItemNavigator.MoveToAttribute(runtime.GetAtomizedName(10), runtime.GetAtomizedName(1))) {
                    firstItemAttribute.AddClone(firstItemNavigator);
                }
                WriteRequired(runtime, firstItemAttribute);
                secondItemAttribute = XmlQueryNodeSequence.CreateOrReuse(secondItemAttribute);
                secondItemNavigator = SyncToNavigator(secondItemNavigator, items.Current);
                if (secondItemNavigator.MoveToAttribute(runtime.GetAtomizedName(32), runtime.GetAtomizedName(1))) {
                    secondItemAttribute.AddClone(secondItemNavigator);
                }
                WriteRequired(runtime, secondItemAttribute);
                thirdItemAttribute = XmlQueryNodeSequence.CreateOrReuse(thirdItemAttribute);
                thirdItemNavigator = SyncToNavigator(thirdItemNavigator, items.Current);
                if (thirdItemNavigator.MoveToAttribute(runtime.GetAtomizedName(33), runtime.GetAtomizedName(1))) {
                    thirdItemAttribute.AddClone(thirdItemNavigator);
                }
                WriteRequired(runtime, thirdItemAttribute);
            }
        }
    }
}
