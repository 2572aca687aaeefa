using System.Collections.Generic;
using System.IO;
using Ionic.Zip;

namespace QuasaRo.Utilerias.Compresor
{
    /// <summary>Packs a document in a zip archive (the form the stamping service takes and answers).</summary>
    public class Comprimir
    {
        public byte[] ComprimirMS(MemoryStream documento, string nombreArchivo)
        {
            using (var zip = new ZipFile())
            using (var salida = new MemoryStream())
            {
                zip.AddEntry(nombreArchivo, documento.ToArray());
                zip.Save(salida);
                return salida.ToArray();
            }
        }
    }

    /// <summary>Unpacks the documents of a zip archive, in the archive's order.</summary>
    public class Descomprimir
    {
        public IList<byte[]> DescomprimirDocumento(byte[] zipBytes)
        {
            var documentos = new List<byte[]>();
            using (var zip = ZipFile.Read(new MemoryStream(zipBytes)))
            {
                foreach (var entrada in zip)
                {
                    if (entrada.IsDirectory) continue;
                    var contenido = new MemoryStream();
                    entrada.Extract(contenido);
                    documentos.Add(contenido.ToArray());
                }
            }
            return documentos;
        }
    }
}
