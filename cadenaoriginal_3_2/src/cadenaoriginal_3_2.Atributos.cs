public static partial class cadenaoriginal_3_2 {
    /// <summary>
    /// Collects, in the order of Nodo, one named attribute from each input node into a new
    /// sequence. localNameIndex picks the attribute's local name from the runtime's atomized name
    /// table, and the namespace is always the name at index 1. An input node without that attribute
    /// adds nothing, so an empty Nodo or a list where no node carries the attribute yields an empty
    /// sequence rather than null.
    /// </summary>
    private static System.Xml.Xsl.Runtime.XmlQueryNodeSequence SelectAttribute(System.Xml.Xsl.Runtime.XmlQueryRuntime runtime, System.Collections.Generic.IList<System.Xml.XPath.XPathNavigator> Nodo, int localNameIndex) {
        // Passing null to CreateOrReuse means there is no earlier sequence to recycle, so each
        // call builds its own result sequence.
        System.Xml.Xsl.Runtime.XmlQueryNodeSequence attributes = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
        // The cursor starts out null so that the first SyncToNavigator call creates a fresh
        // navigator; later iterations reuse that same navigator.
        System.Xml.XPath.XPathNavigator cursor = null;
        for (int index = 0; index < Nodo.Count; index++) {
            // Moving a synced cursor rather than Nodo[index] itself leaves the caller's navigators
            // where they were, because MoveToAttribute changes the position of the navigator it is
            // called on.
            cursor = System.Xml.Xsl.Runtime.XmlQueryRuntime.SyncToNavigator(cursor, Nodo[index]);
            // MoveToAttribute returns false and keeps the cursor where it was when the node has no
            // attribute with this local name and namespace. Both names come from the runtime's
            // atomized table, so the same indices always resolve to the same names.
            if (cursor.MoveToAttribute(runtime.GetAtomizedName(localNameIndex), runtime.GetAtomizedName(1))) {
                // A clone is stored because the cursor is re-synced to the next node on the next
                // pass; storing the cursor itself would leave the sequence pointing at wherever
                // the cursor ended up.
                attributes.AddClone(cursor);
            }
        }
        // For example, three input nodes of which the first and third carry the attribute give a
        // two-item sequence: the first node's attribute, then the third's.
        return attributes;
    }

    /// <summary>
    /// Selects ten attributes, by name indices 64 through 73, from the same node list and passes
    /// each selection on in a fixed order. Nine selections go to c and the one for index 72 goes to
    /// b. Each call runs even when no node has that attribute, in which case it receives an empty
    /// sequence. Reordering these lines changes the order in which the selections reach c and b.
    /// </summary>
    private static void ch(System.Xml.Xsl.Runtime.XmlQueryRuntime runtime, System.Collections.Generic.IList<System.Xml.XPath.XPathNavigator> Nodo) {
        // SelectAttribute builds a new sequence on every call, so each of these ten calls receives
        // its own selection and none of them shares a sequence with another.
        c(runtime, SelectAttribute(runtime, Nodo, 64));
        c(runtime, SelectAttribute(runtime, Nodo, 65));
        c(runtime, SelectAttribute(runtime, Nodo, 66));
        c(runtime, SelectAttribute(runtime, Nodo, 67));
        c(runtime, SelectAttribute(runtime, Nodo, 68));
        c(runtime, SelectAttribute(runtime, Nodo, 69));
        c(runtime, SelectAttribute(runtime, Nodo, 70));
        c(runtime, SelectAttribute(runtime, Nodo, 71));
        // Index 72 is the only one of the ten handed to b instead of c. Keep it in its place
        // between 71 and 73 so that the order of calls stays the same.
        b(runtime, SelectAttribute(runtime, Nodo, 72));
        c(runtime, SelectAttribute(runtime, Nodo, 73));
    }

    /// <summary>
    /// Dispatches one node to the handler chosen by its kind and qualified name, then returns. It
    /// works in two steps: first it turns the node into a state number, then a switch calls the
    /// matching handler. A node with no handler gets default treatment: an element's children are
    /// dispatched recursively through this same method, and the string value of an attribute, text
    /// or whitespace node is written to the runtime output.
    /// </summary>
    private static void ci(System.Xml.Xsl.Runtime.XmlQueryRuntime runtime, System.Xml.XPath.XPathNavigator node) {

        // State numbers 0 through 76 stand for element names, 77 stands for the document root, and
        // -1 means no handler matched.
        int state;
        switch (node.NodeType) {
            case System.Xml.XPath.XPathNodeType.Element:
                // IsQNameEqual compares the node's local name and namespace against two atomized
                // name indices, and the first test that matches wins. The same local index can
                // appear with several namespaces, so the namespace decides the state. For example,
                // local index 114 gives state 72 with namespace 220 but state 47 with namespace
                // 175, and local index 5 occurs with four different namespaces.
                if (runtime.IsQNameEqual(node, 238, 220)) state = 76;
                else if (runtime.IsQNameEqual(node, 248, 220)) state = 75;
                else if (runtime.IsQNameEqual(node, 59, 220)) state = 74;
                else if (runtime.IsQNameEqual(node, 58, 220)) state = 73;
                else if (runtime.IsQNameEqual(node, 114, 220)) state = 72;
                else if (runtime.IsQNameEqual(node, 237, 220)) state = 71;
                else if (runtime.IsQNameEqual(node, 8, 220)) state = 70;
                else if (runtime.IsQNameEqual(node, 60, 220)) state = 69;
                else if (runtime.IsQNameEqual(node, 236, 220)) state = 68;
                else if (runtime.IsQNameEqual(node, 5, 220)) state = 67;
                else if (runtime.IsQNameEqual(node, 235, 220)) state = 66;
                else if (runtime.IsQNameEqual(node, 234, 220)) state = 65;
                else if (runtime.IsQNameEqual(node, 219, 220)) state = 64;
                else if (runtime.IsQNameEqual(node, 218, 185)) state = 63;
                else if (runtime.IsQNameEqual(node, 217, 185)) state = 62;
                else if (runtime.IsQNameEqual(node, 216, 185)) state = 61;
                else if (runtime.IsQNameEqual(node, 189, 185)) state = 60;
                else if (runtime.IsQNameEqual(node, 214, 185)) state = 59;
                else if (runtime.IsQNameEqual(node, 211, 185)) state = 58;
                else if (runtime.IsQNameEqual(node, 210, 185)) state = 57;
                else if (runtime.IsQNameEqual(node, 188, 185)) state = 56;
                else if (runtime.IsQNameEqual(node, 187, 185)) state = 55;
                else if (runtime.IsQNameEqual(node, 186, 185)) state = 54;
                else if (runtime.IsQNameEqual(node, 190, 185)) state = 53;
                else if (runtime.IsQNameEqual(node, 184, 185)) state = 52;
                else if (runtime.IsQNameEqual(node, 249, 185)) state = 51;
                else if (runtime.IsQNameEqual(node, 182, 180)) state = 50;
                else if (runtime.IsQNameEqual(node, 179, 180)) state = 49;
                else if (runtime.IsQNameEqual(node, 250, 180)) state = 48;
                else if (runtime.IsQNameEqual(node, 114, 175)) state = 47;
                else if (runtime.IsQNameEqual(node, 5, 175)) state = 46;
                else if (runtime.IsQNameEqual(node, 251, 175)) state = 45;
                else if (runtime.IsQNameEqual(node, 173, 170)) state = 44;
                else if (runtime.IsQNameEqual(node, 172, 170)) state = 43;
                else if (runtime.IsQNameEqual(node, 171, 170)) state = 42;
                else if (runtime.IsQNameEqual(node, 5, 170)) state = 41;
                else if (runtime.IsQNameEqual(node, 252, 170)) state = 40;
                else if (runtime.IsQNameEqual(node, 253, 254)) state = 39;
                else if (runtime.IsQNameEqual(node, 255, 256)) state = 38;
                else if (runtime.IsQNameEqual(node, 159, 139)) state = 37;
                else if (runtime.IsQNameEqual(node, 142, 139)) state = 36;
                else if (runtime.IsQNameEqual(node, 155, 139)) state = 35;
                else if (runtime.IsQNameEqual(node, 141, 139)) state = 34;
                else if (runtime.IsQNameEqual(node, 153, 139)) state = 33;
                else if (runtime.IsQNameEqual(node, 140, 139)) state = 32;
                else if (runtime.IsQNameEqual(node, 148, 139)) state = 31;
                else if (runtime.IsQNameEqual(node, 138, 139)) state = 30;
                else if (runtime.IsQNameEqual(node, 257, 139)) state = 29;
                else if (runtime.IsQNameEqual(node, 107, 100)) state = 28;
                else if (runtime.IsQNameEqual(node, 106, 100)) state = 27;
                else if (runtime.IsQNameEqual(node, 99, 100)) state = 26;
                else if (runtime.IsQNameEqual(node, 258, 100)) state = 25;
                else if (runtime.IsQNameEqual(node, 94, 95)) state = 24;
                else if (runtime.IsQNameEqual(node, 259, 95)) state = 23;
                else if (runtime.IsQNameEqual(node, 86, 87)) state = 22;
                else if (runtime.IsQNameEqual(node, 260, 87)) state = 21;
                else if (runtime.IsQNameEqual(node, 261, 262)) state = 20;
                else if (runtime.IsQNameEqual(node, 58, 81)) state = 19;
                else if (runtime.IsQNameEqual(node, 263, 81)) state = 18;
                else if (runtime.IsQNameEqual(node, 264, 265)) state = 17;
                else if (runtime.IsQNameEqual(node, 56, 57)) state = 16;
                else if (runtime.IsQNameEqual(node, 59, 57)) state = 15;
                else if (runtime.IsQNameEqual(node, 58, 57)) state = 14;
                else if (runtime.IsQNameEqual(node, 8, 57)) state = 13;
                else if (runtime.IsQNameEqual(node, 60, 57)) state = 12;
                else if (runtime.IsQNameEqual(node, 266, 57)) state = 11;
                else if (runtime.IsQNameEqual(node, 267, 50)) state = 10;
                else if (runtime.IsQNameEqual(node, 268, 36)) state = 9;
                else if (runtime.IsQNameEqual(node, 269, 30)) state = 8;
                else if (runtime.IsQNameEqual(node, 270, 271)) state = 7;
                else if (runtime.IsQNameEqual(node, 272, 273)) state = 6;
                else if (runtime.IsQNameEqual(node, 274, 275)) state = 5;
                else if (runtime.IsQNameEqual(node, 8, 6)) state = 4;
                else if (runtime.IsQNameEqual(node, 7, 6)) state = 3;
                else if (runtime.IsQNameEqual(node, 18, 6)) state = 2;
                else if (runtime.IsQNameEqual(node, 5, 6)) state = 1;
                else if (runtime.IsQNameEqual(node, 276, 6)) state = 0;
                else state = -1;
                break;
            // Any root node maps to state 77 without a name test, because a root node has no
            // qualified name to compare.
            case System.Xml.XPath.XPathNodeType.Root:
                state = 77;
                break;
            // Attribute, namespace, text, whitespace, processing-instruction and comment nodes
            // never get a handler here. They always fall to the default branch with state -1.
            default:
                state = -1;
                break;
        }
        // output and children are used only by the default branch. Every numbered case returns
        // before reaching either of them.
        System.Xml.Xsl.Runtime.XmlQueryOutput output = runtime.Output;
        System.Xml.Xsl.Runtime.ContentIterator children = new System.Xml.Xsl.Runtime.ContentIterator();
        // Each case makes exactly one call and returns at once, so no node is handled twice and no
        // case falls through into another. Every state from 0 to 77 has its own case.
        switch (state) {
            // State 0 is the last name test in the chain, so it is reached only when none of the
            // other 76 element tests matched first.
            case 0 : {
                e(runtime, node);
                return;
            }
            case 1 : {
                f(runtime, node);
                return;
            }
            case 2 : {
                g(runtime, node);
                return;
            }
            case 3 : {
                h(runtime, node);
                return;
            }
            case 4 : {
                i(runtime, node);
                return;
            }
            case 5 : {
                j(runtime, node);
                return;
            }
            case 6 : {
                k(runtime, node);
                return;
            }
            case 7 : {
                l(runtime, node);
                return;
            }
            case 8 : {
                m(runtime, node);
                return;
            }
            case 9 : {
                n(runtime, node);
                return;
            }
            case 10 : {
                o(runtime, node);
                return;
            }
            case 11 : {
                p(runtime, node);
                return;
            }
            case 12 : {
                q(runtime, node);
                return;
            }
            case 13 : {
                r(runtime, node);
                return;
            }
            case 14 : {
                t(runtime, node);
                return;
            }
            case 15 : {
                u(runtime, node);
                return;
            }
            case 16 : {
                v(runtime, node);
                return;
            }
            case 17 : {
                w(runtime, node);
                return;
            }
            case 18 : {
                x(runtime, node);
                return;
            }
            case 19 : {
                y(runtime, node);
                return;
            }
            case 20 : {
                z(runtime, node);
                return;
            }
            case 21 : {
                aa(runtime, node);
                return;
            }
            case 22 : {
                ab(runtime, node);
                return;
            }
            case 23 : {
                ac(runtime, node);
                return;
            }
            case 24 : {
                ad(runtime, node);
                return;
            }
            case 25 : {
                ae(runtime, node);
                return;
            }
            case 26 : {
                af(runtime, node);
                return;
            }
            case 27 : {
                ag(runtime, node);
                return;
            }
            case 28 : {
                ah(runtime, node);
                return;
            }
            case 29 : {
                ai(runtime, node);
                return;
            }
            case 30 : {
                aj(runtime, node);
                return;
            }
            case 31 : {
                ak(runtime, node);
                return;
            }
            case 32 : {
                al(runtime, node);
                return;
            }
            case 33 : {
                am(runtime, node);
                return;
            }
            case 34 : {
                an(runtime, node);
                return;
            }
            case 35 : {
                ao(runtime, node);
                return;
            }
            case 36 : {
                ap(runtime, node);
                return;
            }
            case 37 : {
                aq(runtime, node);
                return;
            }
            case 38 : {
                ar(runtime, node);
                return;
            }
            case 39 : {
                at(runtime, node);
                return;
            }
            case 40 : {
                au(runtime, node);
                return;
            }
            case 41 : {
                av(runtime, node);
                return;
            }
            case 42 : {
                aw(runtime, node);
                return;
            }
            case 43 : {
                ax(runtime, node);
                return;
            }
            case 44 : {
                ay(runtime, node);
                return;
            }
            case 45 : {
                az(runtime, node);
                return;
            }
            case 46 : {
                ba(runtime, node);
                return;
            }
            case 47 : {
                bb(runtime, node);
                return;
            }
            case 48 : {
                bc(runtime, node);
                return;
            }
            case 49 : {
                bd(runtime, node);
                return;
            }
            case 50 : {
                be(runtime, node);
                return;
            }
            case 51 : {
                bf(runtime, node);
                return;
            }
            case 52 : {
                bg(runtime, node);
                return;
            }
            case 53 : {
                bh(runtime, node);
                return;
            }
            case 54 : {
                bi(runtime, node);
                return;
            }
            case 55 : {
                bj(runtime, node);
                return;
            }
            case 56 : {
                bk(runtime, node);
                return;
            }
            case 57 : {
                bl(runtime, node);
                return;
            }
            case 58 : {
                bm(runtime, node);
                return;
            }
            case 59 : {
                bn(runtime, node);
                return;
            }
            case 60 : {
                bo(runtime, node);
                return;
            }
            case 61 : {
                bp(runtime, node);
                return;
            }
            case 62 : {
                bq(runtime, node);
                return;
            }
            case 63 : {
                br(runtime, node);
                return;
            }
            case 64 : {
                bt(runtime, node);
                return;
            }
            case 65 : {
                bu(runtime, node);
                return;
            }
            case 66 : {
                bv(runtime, node);
                return;
            }
            case 67 : {
                bw(runtime, node);
                return;
            }
            case 68 : {
                bx(runtime, node);
                return;
            }
            case 69 : {
                bz(runtime, node);
                return;
            }
            case 70 : {
                ca(runtime, node);
                return;
            }
            case 71 : {
                cb(runtime, node);
                return;
            }
            case 72 : {
                cc(runtime, node);
                return;
            }
            case 73 : {
                cd(runtime, node);
                return;
            }
            case 74 : {
                ce(runtime, node);
                return;
            }
            case 75 : {
                cf(runtime, node);
                return;
            }
            case 76 : {
                cg(runtime, node);
                return;
            }
            // The root state is numbered last but has its own handler. A document root therefore
            // never takes the recursive default path below.
            case 77 : {
                bs(runtime, node);
                return;
            }
            // Reached only with state -1, which means an element no name test matched, or a node
            // that is not an element or root.
            default : {
                // The mask has bits set for attribute, namespace, text, both whitespace kinds,
                // processing instruction and comment. A zero result therefore means the node is an
                // element or the root, and only an unmatched element can arrive here. Traced
                // through: an Element node has value 1, so 1 << 1 = 2; bit 2 is not in the mask,
                // the result is 0, and its children are processed.
                if ((1 << ((int) node.NodeType) & ((1 << ((int) System.Xml.XPath.XPathNodeType.Attribute)) | ((1 << ((int) System.Xml.XPath.XPathNodeType.Namespace)) | ((1 << ((int) System.Xml.XPath.XPathNodeType.Text)) | ((1 << ((int) System.Xml.XPath.XPathNodeType.SignificantWhitespace)) | ((1 << ((int) System.Xml.XPath.XPathNodeType.Whitespace)) | ((1 << ((int) System.Xml.XPath.XPathNodeType.ProcessingInstruction)) | (1 << ((int) System.Xml.XPath.XPathNodeType.Comment))))))))) == 0) {
                    // ContentIterator walks the element's child nodes; attributes are not children
                    // in the XPath model, so they are not visited here. An element with no
                    // children produces no iterations and no output.
                    children.Create(node);
                    while (children.MoveNext()) {
                        // Each child goes back through the full dispatch, so a matched descendant
                        // reaches its handler even when its parent matched nothing. The recursion
                        // depth follows the nesting depth of unmatched elements.
                        ci(runtime, children.Current);
                    }
                }
                else if ((1 << ((int) node.NodeType) & ((1 << ((int) System.Xml.XPath.XPathNodeType.Root)) | ((1 << ((int) System.Xml.XPath.XPathNodeType.Element)) | ((1 << ((int) System.Xml.XPath.XPathNodeType.Namespace)) | ((1 << ((int) System.Xml.XPath.XPathNodeType.ProcessingInstruction)) | (1 << ((int) System.Xml.XPath.XPathNodeType.Comment))))))) == 0) {
                    // This second mask has bits for root, element, namespace, processing
                    // instruction and comment (1 + 2 + 8 + 128 + 256 = 395). A zero result
                    // therefore means an attribute, text, significant-whitespace or whitespace
                    // node. Traced through: Text has value 4, so 1 << 4 = 16, 16 & 395 = 0, and
                    // the text's value is written.
                    output.WriteString(node.Value);
                }
                // Namespace, processing-instruction and comment nodes pass neither test. For
                // example, Comment has value 8, 1 << 8 = 256, and 256 is in both masks, so those
                // nodes write nothing and the method just returns.
                return;
            }
        }
    }

}
