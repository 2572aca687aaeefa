/*
 * Serializes any subclass instance to an XML string with XmlSerializer, picking a namespace prefix
 * by testing the runtime type against a fixed list of addenda and complement classes. The output
 * is reparsed into an XmlDocument to drop the XML declaration. For some of those types the prefix
 * declaration text is then cut out of the string, so the returned fragment has prefixed names
 * without their xmlns declaration.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using VelleLio.CFD.Core.Addendas.Movistar;
using VelleLio.CFD.Core.Addendas.Oxxo;
using VelleLio.CFD.Core.Addendas.Pemex;
using VelleLio.CFD.Core.Addendas.SuperNeto;
using VelleLio.CFD.Core.Complementos;

namespace VelleLio.CFD
{

    public class BaseEntity
    {
        public string SerializeObject()
        {
            if (this == null)
                throw new System.ArgumentNullException("El objeto a serializar no puede ser nulo.", "objectToSerialize");

            string _xmlizedString = "";
 
            // The serializer is built for the runtime type, so a derived class is written with its
            // own root and members, not as BaseEntity.
            XmlSerializer xs = new XmlSerializer(this.GetType());
            MemoryStream memoryStream = new MemoryStream();

            XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
            // The chain stops at the first match, so a type that passes several tests gets only
            // the earliest prefix.
            if (this as Core.Addendas.VelleLio.InformacionAdicionalPuntoDeVenta != null)
            {
                xsn.Add("sa", "http://www.pos-schemas.example/CFD/Schemas");  
            }
            else if (this as Core.Addendas.SuperNeto.Ap != null)
            {
                xsn.Add("ap", "http://www.tiendasneto.com/ap");
            }
            // complementos
            else if (this as Donatarias != null)
            {
                xsn.Add("donat", "http://www.sat.gob.mx/donat");
            }
            else if (this as Core.Addendas.GrupoModelo.AddendaModelo != null)
            {
                xsn.Add("modelo", "http://www.gmodelo.com.mx/CFD/Addenda/Receptor");
            }
            else if (this as AddendaOXXO != null)
            {
                xsn.Add("oxxo", "http://www.buzonfiscal.com/schema/xsd/oxxo");
            }
            else if (this as ImpuestosLocales != null)
            {
                xsn.Add("implocal", "http://www.sat.gob.mx/implocal");
            }
            // Addendas
            else if (this as AddendaPemex != null)
            {
                xsn.Add("pm", "http://pemex.com/facturaelectronica/addenda/v2");
            }
                //Movistar
            else if (this as Adenda != null)
            {
                xsn.Add("tem", "com.adquira.invoice.cfd.adenda.tmm");
            }
            else
            {
                xsn.Add("", "");
            }

            xs.Serialize(memoryStream,this,xsn);
            memoryStream.Position = 0;
            StreamReader str = new StreamReader(memoryStream);

            string strXML;
            strXML = str.ReadToEnd();
            memoryStream.Close();

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(strXML);

            // Only a leading declaration node is removed; the rest of the document stays as
            // serialized.
            if (doc.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
                doc.RemoveChild(doc.FirstChild);

            _xmlizedString = doc.InnerXml;

            // Each removal starts again from doc.InnerXml, not from the previous result, so if
            // several tests match only the last removal is kept; the Grupo Modelo, OXXO, Movistar
            // and point-of-sale prefixes keep their declaration.
            if (this as Core.Addendas.SuperNeto.Ap != null)
            {
                _xmlizedString = doc.InnerXml.Replace("xmlns:ap=\"http://www.tiendasneto.com/ap\"",  "");
            }

            if (this as Donatarias != null)
            {
                _xmlizedString = doc.InnerXml.Replace("xmlns:donat=\"http://www.sat.gob.mx/donat\"", "");
            }

                if (this as ImpuestosLocales != null)
            {
                _xmlizedString = doc.InnerXml.Replace("xmlns:implocal=\"http://www.sat.gob.mx/implocal\"", "");
            }

            /*Addendas*/
            if (this as AddendaPemex != null)
            {
                _xmlizedString = doc.InnerXml.Replace("xmlns:pm=\"http://pemex.com/facturaelectronica/addenda/v2\"", "");
            }

            return _xmlizedString;
	    }

    }
}
