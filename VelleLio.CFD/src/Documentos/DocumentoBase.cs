/*
 * Base for document handlers: each public entry point stores the DatosExternos settings and, where
 * given, the Comprobante in protected fields that overridable hooks read later. GuardarCFD runs
 * PreGuardaDocumento, which for income, expense and transfer vouchers finds the key and
 * certificate files and may check the certificate's key usage. It then runs PostGuardaDocumento,
 * whose failures are logged with log4net and rethrown as CFDException. The other entry points
 * return empty or zero results unless overridden.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

using VelleLio.CFD.Core;
using log4net;

using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System.Data.SqlClient;
using System.Data;

namespace VelleLio.CFD.Documentos
{
    public abstract class DocumentoBase
    {
        protected DatosExternos _oDatosExternos;

        protected Comprobante _oComprobante;

        /// <summary>
        /// Held for the hooks; this class never commits or rolls it back.
        /// </summary>
        protected SqlTransaction _sqlTrans;

        /// <summary>
        /// Set from DatosExternos by PreGuardaDocumento; a path keeps its earlier value when the
        /// key is missing on a later call on the same instance.
        /// </summary>
        protected string rutaLlavePrivada;
        protected string rutaCertificado;

        public virtual void GuardarCFD(SqlTransaction sqlTrans, DatosExternos oDe, Comprobante oComprobante = null)
        {
            _oDatosExternos = oDe;
            _oComprobante = oComprobante;
            _sqlTrans = sqlTrans;

            // Called outside the try block, so missing-file and CSD errors reach the caller
            // unlogged and unwrapped.
            PreGuardaDocumento();
            try
            {
                // A CFDIException keeps its NumeroError and any other exception gets number 0;
                // only the message is passed to the new CFDException.
                PostGuardaDocumento();
            }           
            catch(VelleLio.CFDI.Core.CFDIException ex)
            {
                ILog log = LogManager.GetLogger("VelleLio.CFD/PostGuardaDocumento");
                log.Error(ex);
                throw new CFDException(ex.Message, ex.NumeroError);
            }
            catch (Exception ex)
            {
                ILog log = LogManager.GetLogger("VelleLio.CFD/PostGuardaDocumento");
                log.Error(ex);
                throw new CFDException(ex.Message,0);
            }
        }

        public virtual void CancelarCFDI(DatosExternos oDe, Comprobante oComprobante = null)
        {
            _oDatosExternos = oDe;
            _oComprobante = oComprobante;
        }


        /// <summary>
        /// Default reports zero for all three counts.
        /// </summary>
        public virtual void ObtenerCFDIDisponibles(DatosExternos oDe, out long usados, out long disponibles, out long contratados)
        {
            _oDatosExternos = oDe;
            disponibles = 0;
            usados = 0;
            contratados = 0;
        }

        /// <summary>
        /// Default gives today's local date at midnight, not a server time.
        /// </summary>
        public virtual void ObtenerFechaServidorPAC(DatosExternos oDe, out DateTime fechaServidor)
        {
            fechaServidor = DateTime.Today;
            _oDatosExternos = oDe;
        }

        public virtual void ObtenerCFDIsTimbrados(DatosExternos oDe) 
        {
        
        }

        public virtual void ValidarComprobante(DatosExternos oDe, out IList<Core.CFDResultadoValidacion> resultado)
        {
            resultado = new List<Core.CFDResultadoValidacion>();
            _oDatosExternos = oDe;
        }

        public virtual void ValidarComprobantePapel(DatosExternos oDe, out string resultado)
        {
            resultado = "";
            _oDatosExternos = oDe;
        }

        protected virtual void PostGuardaDocumento()
        {
        }

        protected virtual void PreGuardaDocumento()
        {
            // A null Comprobante skips every check.
            if (_oComprobante != null)// Cancelaciones
            {
                TipoComprobante eTC = _oComprobante.TipoDeComprobante;
                Boolean bValidarCSD;

                // Any other voucher type saves without key or certificate checks.
                if (eTC == TipoComprobante.ingreso || eTC == TipoComprobante.egreso || eTC == TipoComprobante.traslado)
                {
                    bValidarCSD = true;

                    if(_oDatosExternos.ContainsKey("RutaLlavePrivada") ) 
                        rutaLlavePrivada = _oDatosExternos["RutaLlavePrivada"].ToString();

                    if(_oDatosExternos.ContainsKey("RutaCertificado"))
                        rutaCertificado = _oDatosExternos["RutaCertificado"].ToString();

                    // Defaults to true; Convert.ToBoolean takes "true" or "false" in any case and
                    // throws FormatException on other text.
                    if (_oDatosExternos.ContainsKey("ValidarCSD"))
                        bValidarCSD = Convert.ToBoolean(_oDatosExternos["ValidarCSD"].ToString());

                    // File.Exists is false for a null or empty path, so an unset path fails on the
                    // first test.
                    if (!File.Exists(rutaLlavePrivada) ||  String.IsNullOrEmpty(rutaLlavePrivada))
                        throw new CFDException("No se pudo encontrar la llave privada de Certificado de Sello Digital.",0);

                    if (!File.Exists(rutaCertificado) || String.IsNullOrEmpty(rutaCertificado))
                        throw new CFDException("No se pudo encontrar la llave pública de Certificado de Sello Digital.",0);

                    if (bValidarCSD)
                    {
                        // Number 1 marks a key-usage failure; the missing-file errors use 0.
                        if (!EsCSD(LeerCertificado(rutaCertificado)))
                            throw new CFDException("El Certificado usado no corresponde a un Certificado de Sello Digital válido.",1);
                    }
                }
            }
        }

        protected virtual X509Certificate LeerCertificado(string strCertificado)
        {
            X509CertificateParser certParser = new X509CertificateParser();
            Stream stream = new FileStream(strCertificado, FileMode.Open, FileAccess.Read, FileShare.Read);
            X509Certificate cert = certParser.ReadCertificate(stream);
            stream.Close();

            return cert;
        }

        /// <summary>
        /// Key-usage flags follow RFC 5280 bit order, from digitalSignature at 0 to decipherOnly at
        /// 8; any exception while reading them becomes a CFDException numbered 0.
        /// </summary>
        protected virtual Boolean EsCSD(X509Certificate cert)
        {
            //Verificar que el FIEL sea v3 y que el campo
            //de key usage sea algun de los siguiente
            //digitalSignature 
            //nonRepudiation
            //dataEncipherment
            //keyAgreement

            //CSD
            // digitalSignature ,KeyEnchypherment

            Boolean fValida = false;

            try
            {
                bool[] KeyUsage = cert.GetKeyUsage();
                bool DigitalSignature = KeyUsage[0];
                bool NonRepudiation = KeyUsage[1];
                bool KeyEnchypherment = KeyUsage[2];
                bool DataEncipherment = KeyUsage[3];
                bool KeyAgreement = KeyUsage[4];
                bool KeyCertificateSignature = KeyUsage[5];
                bool CRLSign = KeyUsage[6];
                bool NecipherOnly = KeyUsage[7];
                bool DecipherOnly = KeyUsage[8];

                // && binds tighter than ||, so this is true when digitalSignature is the only flag
                // set among 0 to 7, or whenever decipherOnly is set; digitalSignature with
                // keyEncipherment gives false unless decipherOnly is also set.
                if ((DigitalSignature && NonRepudiation == false && KeyEnchypherment == false && DataEncipherment == false
                    && KeyAgreement == false && KeyCertificateSignature == false && CRLSign == false
                    && NecipherOnly == false || DecipherOnly == true))
                {
                    fValida = true;
                }
            }
            catch (Exception ex)
            {
                throw new CFDException("El CSD/FIEL no es válido, verifique. ERROR: " + ex.Message,0);
            }

            return fValida;
        }


        /// <summary>
        /// Parameterized update of estatus and estatusComentario on the tblCFD row with id
        /// iIdInterno, run in sqlTrans on its connection; the caller commits, and an unmatched id
        /// changes no rows without raising an error.
        /// </summary>
        protected static void CambiarEstatus(long iIdInterno, EstatusDoc eEstatus, String strComentario, DatosExternos oDe, SqlTransaction sqlTrans)
        {
            SqlCommand cmdInserta = new SqlCommand(string.Format("Update tblCFD Set estatus=@estatus,estatusComentario=@estatusComentario Where id=@idInterno"), sqlTrans.Connection, sqlTrans);
            cmdInserta.CommandType = CommandType.Text;
            cmdInserta.Parameters.AddWithValue("@idInterno", iIdInterno);
            cmdInserta.Parameters.AddWithValue("@estatus", eEstatus);
            cmdInserta.Parameters.AddWithValue("@estatusComentario", strComentario);

            cmdInserta.ExecuteNonQuery();
            cmdInserta.Dispose();
        }
    }
}
