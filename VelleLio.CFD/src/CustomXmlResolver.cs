/*
 * Resolves every external XML resource to a stream embedded in this assembly, chosen only by the
 * last segment of the requested URI.
 */
using System;
using System.Reflection;
using System.Xml;

namespace VelleLio.CFD
{
    internal class CustomXmlResolver : System.Xml.XmlUrlResolver
    {
        public override object GetEntity(Uri absoluteUri, string strRole,
                           Type ofObjectToReturn)
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream("VelleLio.CFD.XSLTransform." +
                                            absoluteUri.Segments[absoluteUri.Segments.Length - 1]);

        }

    }
}
