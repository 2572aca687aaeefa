using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl.Runtime;
using System.Xml.Xsl;
using System.Xml.XPath;

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml.Xsl.XslCompiledTransform", "2.0.0.0")]
public static partial class cadenaoriginal_3_2 {
    private static void az(
        XmlQueryRuntime runtime,
        XPathNavigator current) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime caller1 = runtime;
        XmlQueryNodeSequence attributes1 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail1 = attributes1;
        XPathNavigator navigator1 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute1;
        if ((attribute1 = navigator1).MoveToAttribute(runtime.GetAtomizedName(25), runtime.GetAtomizedName(1))) {
            attributesTail1.AddClone(attribute1);
            attributesTail1 = attributes1;
        }
        b(caller1, attributes1);
        XmlQueryRuntime caller2 = runtime;
        XmlQueryNodeSequence attributes2 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail2 = attributes2;
        XPathNavigator navigator2 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute2;
        if ((attribute2 = navigator2).MoveToAttribute(runtime.GetAtomizedName(0), runtime.GetAtomizedName(1))) {
            attributesTail2.AddClone(attribute2);
            attributesTail2 = attributes2;
        }
        b(caller2, attributes2);
        XmlQueryRuntime caller3 = runtime;
        XmlQueryNodeSequence attributes3 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail3 = attributes3;
        XPathNavigator navigator3 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute3;
        if ((attribute3 = navigator3).MoveToAttribute(runtime.GetAtomizedName(174), runtime.GetAtomizedName(1))) {
            attributesTail3.AddClone(attribute3);
            attributesTail3 = attributes3;
        }
        c(caller3, attributes3);
        XmlQueryRuntime caller4 = runtime;
        XmlQueryNodeSequence attributes4 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail4 = attributes4;
        XPathNavigator navigator4 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute4;
        if ((attribute4 = navigator4).MoveToAttribute(runtime.GetAtomizedName(2), runtime.GetAtomizedName(1))) {
            attributesTail4.AddClone(attribute4);
            attributesTail4 = attributes4;
        }
        b(caller4, attributes4);
        XmlQueryRuntime caller5 = runtime;
        XmlQueryNodeSequence attributes5 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail5 = attributes5;
        XPathNavigator navigator5 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute5;
        if ((attribute5 = navigator5).MoveToAttribute(runtime.GetAtomizedName(4), runtime.GetAtomizedName(1))) {
            attributesTail5.AddClone(attribute5);
            attributesTail5 = attributes5;
        }
        b(caller5, attributes5);
        ElementContentIterator children1 = default(ElementContentIterator);
        children1.Create(current, runtime.GetAtomizedName(5), runtime.GetAtomizedName(175));
        while (children1.MoveNext()) {
            ci(runtime, children1.Current);
        }
    }
    private static void ba(
        XmlQueryRuntime runtime,
        XPathNavigator current) {
        XmlQueryOutput output = runtime.Output;
        ElementContentIterator children1 = default(ElementContentIterator);
        children1.Create(current, runtime.GetAtomizedName(114), runtime.GetAtomizedName(175));
        while (children1.MoveNext()) {
            ci(runtime, children1.Current);
        }
    }
    private static void bb(
        XmlQueryRuntime runtime,
        XPathNavigator current) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime caller1 = runtime;
        XmlQueryNodeSequence attributes1 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail1 = attributes1;
        XPathNavigator navigator1 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute1;
        if ((attribute1 = navigator1).MoveToAttribute(runtime.GetAtomizedName(9), runtime.GetAtomizedName(1))) {
            attributesTail1.AddClone(attribute1);
            attributesTail1 = attributes1;
        }
        b(caller1, attributes1);
        XmlQueryRuntime caller2 = runtime;
        XmlQueryNodeSequence attributes2 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail2 = attributes2;
        XPathNavigator navigator2 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute2;
        if ((attribute2 = navigator2).MoveToAttribute(runtime.GetAtomizedName(10), runtime.GetAtomizedName(1))) {
            attributesTail2.AddClone(attribute2);
            attributesTail2 = attributes2;
        }
        b(caller2, attributes2);
        XmlQueryRuntime caller3 = runtime;
        XmlQueryNodeSequence attributes3 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail3 = attributes3;
        XPathNavigator navigator3 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute3;
        if ((attribute3 = navigator3).MoveToAttribute(runtime.GetAtomizedName(11), runtime.GetAtomizedName(1))) {
            attributesTail3.AddClone(attribute3);
            attributesTail3 = attributes3;
        }
        b(caller3, attributes3);
        XmlQueryRuntime caller4 = runtime;
        XmlQueryNodeSequence attributes4 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail4 = attributes4;
        XPathNavigator navigator4 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute4;
        if ((attribute4 = navigator4).MoveToAttribute(runtime.GetAtomizedName(176), runtime.GetAtomizedName(1))) {
            attributesTail4.AddClone(attribute4);
            attributesTail4 = attributes4;
        }
        b(caller4, attributes4);
        XmlQueryRuntime caller5 = runtime;
        XmlQueryNodeSequence attributes5 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail5 = attributes5;
        XPathNavigator navigator5 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute5;
        if ((attribute5 = navigator5).MoveToAttribute(runtime.GetAtomizedName(21), runtime.GetAtomizedName(1))) {
            attributesTail5.AddClone(attribute5);
            attributesTail5 = attributes5;
        }
        b(caller5, attributes5);
        XmlQueryRuntime caller6 = runtime;
        XmlQueryNodeSequence attributes6 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail6 = attributes6;
        XPathNavigator navigator6 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute6;
        if ((attribute6 = navigator6).MoveToAttribute(runtime.GetAtomizedName(177), runtime.GetAtomizedName(1))) {
            attributesTail6.AddClone(attribute6);
            attributesTail6 = attributes6;
        }
        c(caller6, attributes6);
        XmlQueryRuntime caller7 = runtime;
        XmlQueryNodeSequence attributes7 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail7 = attributes7;
        XPathNavigator navigator7 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute7;
        if ((attribute7 = navigator7).MoveToAttribute(runtime.GetAtomizedName(17), runtime.GetAtomizedName(1))) {
            attributesTail7.AddClone(attribute7);
            attributesTail7 = attributes7;
        }
        b(caller7, attributes7);
    }
    private static void bc(
        XmlQueryRuntime runtime,
        XPathNavigator current) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime caller1 = runtime;
        XmlQueryNodeSequence attributes1 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail1 = attributes1;
        XPathNavigator navigator1 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute1;
        if ((attribute1 = navigator1).MoveToAttribute(runtime.GetAtomizedName(117), runtime.GetAtomizedName(1))) {
            attributesTail1.AddClone(attribute1);
            attributesTail1 = attributes1;
        }
        b(caller1, attributes1);
        XmlQueryRuntime caller2 = runtime;
        XmlQueryNodeSequence attributes2 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail2 = attributes2;
        XPathNavigator navigator2 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute2;
        if ((attribute2 = navigator2).MoveToAttribute(runtime.GetAtomizedName(178), runtime.GetAtomizedName(1))) {
            attributesTail2.AddClone(attribute2);
            attributesTail2 = attributes2;
        }
        b(caller2, attributes2);
        ElementContentIterator children1 = default(ElementContentIterator);
        children1.Create(current, runtime.GetAtomizedName(179), runtime.GetAtomizedName(180));
        while (children1.MoveNext()) {
            ci(runtime, children1.Current);
        }
    }
    private static void bd(
        XmlQueryRuntime runtime,
        XPathNavigator current) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime caller1 = runtime;
        XmlQueryNodeSequence attributes1 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail1 = attributes1;
        XPathNavigator navigator1 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute1;
        if ((attribute1 = navigator1).MoveToAttribute(runtime.GetAtomizedName(181), runtime.GetAtomizedName(1))) {
            attributesTail1.AddClone(attribute1);
            attributesTail1 = attributes1;
        }
        b(caller1, attributes1);
        ElementContentIterator children1 = default(ElementContentIterator);
        children1.Create(current, runtime.GetAtomizedName(182), runtime.GetAtomizedName(180));
        while (children1.MoveNext()) {
            ci(runtime, children1.Current);
        }
    }
    private static void be(
        XmlQueryRuntime runtime,
        XPathNavigator current) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime caller1 = runtime;
        XmlQueryNodeSequence attributes1 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail1 = attributes1;
        XPathNavigator navigator1 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute1;
        if ((attribute1 = navigator1).MoveToAttribute(runtime.GetAtomizedName(183), runtime.GetAtomizedName(1))) {
            attributesTail1.AddClone(attribute1);
            attributesTail1 = attributes1;
        }
        b(caller1, attributes1);
        XmlQueryRuntime caller2 = runtime;
        XmlQueryNodeSequence attributes2 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail2 = attributes2;
        XPathNavigator navigator2 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute2;
        if ((attribute2 = navigator2).MoveToAttribute(runtime.GetAtomizedName(33), runtime.GetAtomizedName(1))) {
            attributesTail2.AddClone(attribute2);
            attributesTail2 = attributes2;
        }
        b(caller2, attributes2);
    }
    private static void bf(
        XmlQueryRuntime runtime,
        XPathNavigator current) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime caller1 = runtime;
        XmlQueryNodeSequence attributes1 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail1 = attributes1;
        XPathNavigator navigator1 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute1;
        if ((attribute1 = navigator1).MoveToAttribute(runtime.GetAtomizedName(117), runtime.GetAtomizedName(1))) {
            attributesTail1.AddClone(attribute1);
            attributesTail1 = attributes1;
        }
        b(caller1, attributes1);
        ElementContentIterator children1 = default(ElementContentIterator);
        children1.Create(current, runtime.GetAtomizedName(184), runtime.GetAtomizedName(185));
        while (children1.MoveNext()) {
            ci(runtime, children1.Current);
        }
        ElementContentIterator children2 = default(ElementContentIterator);
        children2.Create(current, runtime.GetAtomizedName(186), runtime.GetAtomizedName(185));
        while (children2.MoveNext()) {
            ci(runtime, children2.Current);
        }
        ElementContentIterator children3 = default(ElementContentIterator);
        children3.Create(current, runtime.GetAtomizedName(187), runtime.GetAtomizedName(185));
        while (children3.MoveNext()) {
            ci(runtime, children3.Current);
        }
        ElementContentIterator children4 = default(ElementContentIterator);
        children4.Create(current, runtime.GetAtomizedName(188), runtime.GetAtomizedName(185));
        while (children4.MoveNext()) {
            ci(runtime, children4.Current);
        }
        ElementContentIterator children5 = default(ElementContentIterator);
        children5.Create(current, runtime.GetAtomizedName(189), runtime.GetAtomizedName(185));
        while (children5.MoveNext()) {
            ci(runtime, children5.Current);
        }
    }
    private static void bg(
        XmlQueryRuntime runtime,
        XPathNavigator current) {
        XmlQueryOutput output = runtime.Output;
        ElementContentIterator children1 = default(ElementContentIterator);
        children1.Create(current, runtime.GetAtomizedName(190), runtime.GetAtomizedName(185));
        while (children1.MoveNext()) {
            ci(runtime, children1.Current);
        }
    }
    private static void bh(
        XmlQueryRuntime runtime,
        XPathNavigator current) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime caller1 = runtime;
        XmlQueryNodeSequence attributes1 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail1 = attributes1;
        XPathNavigator navigator1 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute1;
        if ((attribute1 = navigator1).MoveToAttribute(runtime.GetAtomizedName(191), runtime.GetAtomizedName(1))) {
            attributesTail1.AddClone(attribute1);
            attributesTail1 = attributes1;
        }
        b(caller1, attributes1);
        XmlQueryRuntime caller2 = runtime;
        XmlQueryNodeSequence attributes2 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail2 = attributes2;
        XPathNavigator navigator2 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute2;
        if ((attribute2 = navigator2).MoveToAttribute(runtime.GetAtomizedName(192), runtime.GetAtomizedName(1))) {
            attributesTail2.AddClone(attribute2);
            attributesTail2 = attributes2;
        }
        b(caller2, attributes2);
        XmlQueryRuntime caller3 = runtime;
        XmlQueryNodeSequence attributes3 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail3 = attributes3;
        XPathNavigator navigator3 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute3;
        if ((attribute3 = navigator3).MoveToAttribute(runtime.GetAtomizedName(193), runtime.GetAtomizedName(1))) {
            attributesTail3.AddClone(attribute3);
            attributesTail3 = attributes3;
        }
        c(caller3, attributes3);
        XmlQueryRuntime caller4 = runtime;
        XmlQueryNodeSequence attributes4 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail4 = attributes4;
        XPathNavigator navigator4 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute4;
        if ((attribute4 = navigator4).MoveToAttribute(runtime.GetAtomizedName(194), runtime.GetAtomizedName(1))) {
            attributesTail4.AddClone(attribute4);
            attributesTail4 = attributes4;
        }
        c(caller4, attributes4);
        XmlQueryRuntime caller5 = runtime;
        XmlQueryNodeSequence attributes5 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail5 = attributes5;
        XPathNavigator navigator5 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute5;
        if ((attribute5 = navigator5).MoveToAttribute(runtime.GetAtomizedName(195), runtime.GetAtomizedName(1))) {
            attributesTail5.AddClone(attribute5);
            attributesTail5 = attributes5;
        }
        c(caller5, attributes5);
        XmlQueryRuntime caller6 = runtime;
        XmlQueryNodeSequence attributes6 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail6 = attributes6;
        XPathNavigator navigator6 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute6;
        if ((attribute6 = navigator6).MoveToAttribute(runtime.GetAtomizedName(196), runtime.GetAtomizedName(1))) {
            attributesTail6.AddClone(attribute6);
            attributesTail6 = attributes6;
        }
        c(caller6, attributes6);
        XmlQueryRuntime caller7 = runtime;
        XmlQueryNodeSequence attributes7 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail7 = attributes7;
        XPathNavigator navigator7 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute7;
        if ((attribute7 = navigator7).MoveToAttribute(runtime.GetAtomizedName(197), runtime.GetAtomizedName(1))) {
            attributesTail7.AddClone(attribute7);
            attributesTail7 = attributes7;
        }
        c(caller7, attributes7);
        XmlQueryRuntime caller8 = runtime;
        XmlQueryNodeSequence attributes8 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail8 = attributes8;
        XPathNavigator navigator8 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute8;
        if ((attribute8 = navigator8).MoveToAttribute(runtime.GetAtomizedName(198), runtime.GetAtomizedName(1))) {
            attributesTail8.AddClone(attribute8);
            attributesTail8 = attributes8;
        }
        b(caller8, attributes8);
        XmlQueryRuntime caller9 = runtime;
        XmlQueryNodeSequence attributes9 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail9 = attributes9;
        XPathNavigator navigator9 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute9;
        if ((attribute9 = navigator9).MoveToAttribute(runtime.GetAtomizedName(199), runtime.GetAtomizedName(1))) {
            attributesTail9.AddClone(attribute9);
            attributesTail9 = attributes9;
        }
        b(caller9, attributes9);
        XmlQueryRuntime caller10 = runtime;
        XmlQueryNodeSequence attributes10 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail10 = attributes10;
        XPathNavigator navigator10 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute10;
        if ((attribute10 = navigator10).MoveToAttribute(runtime.GetAtomizedName(200), runtime.GetAtomizedName(1))) {
            attributesTail10.AddClone(attribute10);
            attributesTail10 = attributes10;
        }
        b(caller10, attributes10);
        XmlQueryRuntime caller11 = runtime;
        XmlQueryNodeSequence attributes11 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail11 = attributes11;
        XPathNavigator navigator11 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute11;
        if ((attribute11 = navigator11).MoveToAttribute(runtime.GetAtomizedName(201), runtime.GetAtomizedName(1))) {
            attributesTail11.AddClone(attribute11);
            attributesTail11 = attributes11;
        }
        b(caller11, attributes11);
    }
    private static void bi(
        XmlQueryRuntime runtime,
        XPathNavigator current) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime caller1 = runtime;
        XmlQueryNodeSequence attributes1 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail1 = attributes1;
        XPathNavigator navigator1 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute1;
        if ((attribute1 = navigator1).MoveToAttribute(runtime.GetAtomizedName(202), runtime.GetAtomizedName(1))) {
            attributesTail1.AddClone(attribute1);
            attributesTail1 = attributes1;
        }
        b(caller1, attributes1);
        XmlQueryRuntime caller2 = runtime;
        XmlQueryNodeSequence attributes2 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail2 = attributes2;
        XPathNavigator navigator2 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute2;
        if ((attribute2 = navigator2).MoveToAttribute(runtime.GetAtomizedName(203), runtime.GetAtomizedName(1))) {
            attributesTail2.AddClone(attribute2);
            attributesTail2 = attributes2;
        }
        b(caller2, attributes2);
        XmlQueryRuntime caller3 = runtime;
        XmlQueryNodeSequence attributes3 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail3 = attributes3;
        XPathNavigator navigator3 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute3;
        if ((attribute3 = navigator3).MoveToAttribute(runtime.GetAtomizedName(204), runtime.GetAtomizedName(1))) {
            attributesTail3.AddClone(attribute3);
            attributesTail3 = attributes3;
        }
        b(caller3, attributes3);
        XmlQueryRuntime caller4 = runtime;
        XmlQueryNodeSequence attributes4 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail4 = attributes4;
        XPathNavigator navigator4 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute4;
        if ((attribute4 = navigator4).MoveToAttribute(runtime.GetAtomizedName(205), runtime.GetAtomizedName(1))) {
            attributesTail4.AddClone(attribute4);
            attributesTail4 = attributes4;
        }
        b(caller4, attributes4);
        XmlQueryRuntime caller5 = runtime;
        XmlQueryNodeSequence attributes5 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail5 = attributes5;
        XPathNavigator navigator5 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute5;
        if ((attribute5 = navigator5).MoveToAttribute(runtime.GetAtomizedName(115), runtime.GetAtomizedName(1))) {
            attributesTail5.AddClone(attribute5);
            attributesTail5 = attributes5;
        }
        b(caller5, attributes5);
    }
    private static void bj(
        XmlQueryRuntime runtime,
        XPathNavigator current) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime caller1 = runtime;
        XmlQueryNodeSequence attributes1 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail1 = attributes1;
        XPathNavigator navigator1 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute1;
        if ((attribute1 = navigator1).MoveToAttribute(runtime.GetAtomizedName(75), runtime.GetAtomizedName(1))) {
            attributesTail1.AddClone(attribute1);
            attributesTail1 = attributes1;
        }
        b(caller1, attributes1);
        XmlQueryRuntime caller2 = runtime;
        XmlQueryNodeSequence attributes2 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail2 = attributes2;
        XPathNavigator navigator2 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute2;
        if ((attribute2 = navigator2).MoveToAttribute(runtime.GetAtomizedName(206), runtime.GetAtomizedName(1))) {
            attributesTail2.AddClone(attribute2);
            attributesTail2 = attributes2;
        }
        b(caller2, attributes2);
        XmlQueryRuntime caller3 = runtime;
        XmlQueryNodeSequence attributes3 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail3 = attributes3;
        XPathNavigator navigator3 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute3;
        if ((attribute3 = navigator3).MoveToAttribute(runtime.GetAtomizedName(207), runtime.GetAtomizedName(1))) {
            attributesTail3.AddClone(attribute3);
            attributesTail3 = attributes3;
        }
        b(caller3, attributes3);
        XmlQueryRuntime caller4 = runtime;
        XmlQueryNodeSequence attributes4 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail4 = attributes4;
        XPathNavigator navigator4 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute4;
        if ((attribute4 = navigator4).MoveToAttribute(runtime.GetAtomizedName(208), runtime.GetAtomizedName(1))) {
            attributesTail4.AddClone(attribute4);
            attributesTail4 = attributes4;
        }
        c(caller4, attributes4);
    }
    private static void bk(
        XmlQueryRuntime runtime,
        XPathNavigator current) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime caller1 = runtime;
        XmlQueryNodeSequence attributes1 = XmlQueryNodeSequence.CreateOrReuse(
            default(XmlQueryNodeSequence)
            );
        XmlQueryNodeSequence attributesTail1 = attributes1;
        XPathNavigator navigator1 = XmlQueryRuntime.SyncToNavigator(
            default(XPathNavigator), current);
        XPathNavigator attribute1;
        if ((attribute1 = navigator1).MoveToAttribute(runtime.GetAtomizedName(209), runtime.GetAtomizedName(1))) {
            attributesTail1.AddClone(attribute1);
            attributesTail1 = attributes1;
        }
        b(caller1, attributes1);
        ElementContentIterator probe1 = default(ElementContentIterator);
        probe1.Create(current, runtime.GetAtomizedName(210), runtime.GetAtomizedName(185));
        if (probe1.MoveNext()) {
            ElementContentIterator children1 = default(ElementContentIterator);
            children1.Create(current, runtime.GetAtomizedName(210), runtime.GetAtomizedName(185));
            while (children1.MoveNext()) {
                ci(runtime, children1.Current);
            }
        }
        ElementContentIterator probe2 = default(ElementContentIterator);
        probe2.Create(current, runtime.GetAtomizedName(211), runtime.GetAtomizedName(185));
        if (probe2.MoveNext()) {
            ElementContentIterator children2 = default(ElementContentIterator);
            children2.Create(current, runtime.GetAtomizedName(211), runtime.GetAtomizedName(185));
            while (children2.MoveNext()) {
                ci(runtime, children2.Current);
            }
        }
    }
}
