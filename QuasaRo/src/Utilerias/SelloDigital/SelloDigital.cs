/*
 * Signs text with an RSA private key taken from an encrypted PKCS#8 key file, verifies such
 * signatures against an X.509 certificate, checks that a key and a certificate belong together,
 * and packs both into a PKCS#12 file. Every signing and verification uses SHA1withRSA over the
 * UTF-8 bytes of the text, and signatures travel as base64. Results come back as return values,
 * while two fields carry shared state: the last signature made is kept in Sello and the last
 * failure text in MensajeError. MensajeError is not cleared by later successful calls. Path
 * overloads read the files and delegate to the byte-array versions.
 */
using System;
using System.Text;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using QuasaRo.Utilerias.Certificado;
using Org.BouncyCastle.OpenSsl;

namespace QuasaRo.Utilerias.SelloDigital
{
    public class SelloDigital
    {
        private string _mensajeError;
        private string _sello;

        public string MensajeError
        {
            get { return _mensajeError; }
        }

        public string Sello
        {
            get { return _sello; }
        }

        /// <summary>
        /// Returns the PKCS#12 bytes, or null when the pair fails ValidarPareja or building the
        /// store throws, with the reason in MensajeError. Because ValidarPareja signs a test text,
        /// Sello afterwards holds that test signature.
        /// </summary>
        public byte[] GenerarLlaveUso(byte[] cerFile, byte[] keyFile, string passwordKey)
        {
            if (ValidarPareja(cerFile, keyFile, passwordKey))
            {
                try
                {
                    X509Certificate x509 = new X509Certificate(cerFile);
                    // The .NET certificate is converted so the BouncyCastle store can hold it; the
                    // chain holds just this one certificate and no issuers.
                    Org.BouncyCastle.X509.X509Certificate bouncyCert = Org.BouncyCastle.Security.DotNetUtilities.FromX509Certificate(x509);

                    X509CertificateEntry[] chain = new X509CertificateEntry[1];
                    chain[0] = new X509CertificateEntry(bouncyCert);

                    // The key is decrypted again here because ValidarPareja does not hand its
                    // decrypted key back.
                    AsymmetricKeyParameter privKey = PrivateKeyFactory.DecryptKey(passwordKey.ToCharArray(), keyFile);
                    AsymmetricKeyEntry privKeyEntry = new AsymmetricKeyEntry(privKey);

                    Pkcs12Store store = new Pkcs12StoreBuilder().Build();
                    store.SetKeyEntry("", privKeyEntry, chain);

                    MemoryStream stream = new MemoryStream();
                    // The PKCS#12 output is protected with the same password that opened the .key
                    // file, so that password is needed to open it.
                    store.Save(stream, passwordKey.ToCharArray(), new SecureRandom());

                    return stream.ToArray();
                }
                catch (Exception ex)
                {
                    _mensajeError = ex.Message;
                    return null;
                }
            }
            else
                return null;
        }

        /// <summary>
        /// Returns null with a path message when either file is missing; otherwise the result and
        /// error handling are those of the byte-array overload.
        /// </summary>
        public byte[] GenerarLlaveUso(string rutaCer, string rutaKey, string passwordKey)
        {
            if (File.Exists(rutaCer) && File.Exists(rutaKey))
            {
                byte[] cerByte = File.ReadAllBytes(rutaCer);
                byte[] keyByte = File.ReadAllBytes(rutaKey);

                return GenerarLlaveUso(cerByte, keyByte, passwordKey);
            }
            else
            {
                _mensajeError = "La ruta de los archivos no es válida o el archivo no existe en la ruta especificada";
                return null;
            }
        }

        /// <summary>
        /// Writes the PKCS#12 to rutaGuardarLlaveUso and returns true. False means a missing input
        /// file, a failed pairing or build with the message set by the byte overload, or an I/O
        /// error caught here, such as an unwritable target folder.
        /// </summary>
        public bool GenerarLlaveUso(string rutaCer, string rutaKey, string passwordKey, string rutaGuardarLlaveUso)
        {
            try
            {
                if (File.Exists(rutaCer) && File.Exists(rutaKey))
                {
                    byte[] cerByte = File.ReadAllBytes(rutaCer);
                    byte[] keyByte = File.ReadAllBytes(rutaKey);

                    byte[] llaveUso = GenerarLlaveUso(cerByte, keyByte, passwordKey);

                    if (llaveUso != null)
                    {
                        File.WriteAllBytes(rutaGuardarLlaveUso, llaveUso);
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    _mensajeError = "La ruta de los archivos no es válida o el archivo no existe en la ruta especificada";
                    return false;
                }
            }
            catch (Exception ex)
            {
                _mensajeError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// On success the base64 signature replaces Sello and true is returned. A wrong password, a
        /// malformed key file or a key that the SHA1withRSA signer cannot use all land in the
        /// catch, with the exception text prefixed.
        /// </summary>
        public bool GenerarSelloDigital(byte[] key, string password, string cadenaOriginal)
        {
            try
            {
                byte[] data = key;

                AsymmetricKeyParameter appkey = PrivateKeyFactory.DecryptKey(password.ToCharArray(), data);

                StringWriter SW = new StringWriter();
                PemWriter PW = new PemWriter(SW);
                PW.WriteObject(appkey);
                SW.Close();

                ISigner sig = SignerUtilities.GetSigner("SHA1WithRSA");
                byte[] msgBytes = System.Text.Encoding.UTF8.GetBytes(cadenaOriginal);
                sig.Init(true, appkey);
                sig.BlockUpdate(msgBytes, 0, msgBytes.Length);
                byte[] sigBytes = sig.GenerateSignature();

                _sello = Convert.ToBase64String(sigBytes);

                return true;
            }
            catch (Exception ex)
            {
                _mensajeError = "Error al generar Sello: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Errors from reading the file and from signing end up in the same prefixed message.
        /// </summary>
        public bool GenerarSelloDigital(string rutaKey, string password, string cadenaOriginal)
        {
            try
            {
                if (File.Exists(rutaKey))
                {
                    return GenerarSelloDigital(File.ReadAllBytes(rutaKey), password, cadenaOriginal);
                }
                else
                {
                    _mensajeError = "Error al generar Sello, el archivo llave no existe: " + rutaKey;
                    return false;
                }
            }
            catch (Exception ex)
            {
                _mensajeError = "Error al generar Sello: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Success only proves that the password decrypts the key; the decrypted key is discarded.
        /// </summary>
        public bool Validar(byte[] keyFile, string password)
        {
            try
            {
                AsymmetricKeyParameter appkey = PrivateKeyFactory.DecryptKey(password.ToCharArray(), keyFile);
                return true;
            }
            catch (Exception ex)
            {
                _mensajeError = "La clave del archivo no es válida. Error: " + ex.Message;
                return false;
            }
        }

        public bool Validar(string rutaLlave, string password)
        {
            if (File.Exists(rutaLlave))
                return Validar(File.ReadAllBytes(rutaLlave), password);
            else
            {
                _mensajeError = "El archivo llave no existe en el directorio especificado";
                return false;
            }
        }

        /// <summary>
        /// Verifies a base64 signature over cadenaOriginalDocumento with the public key of a base64
        /// DER certificate. A signature that does not match gives the "Sello incorrecto" message.
        /// Any exception, such as invalid base64 or an unreadable certificate, gives the "No pudo
        /// validarse" message instead.
        /// </summary>
        public bool ValidarFirmaDocumento(string sello, string cadenaOriginalDocumento, string certBase64)
        {
            try
            {
                byte[] selloSatByte = Convert.FromBase64String(sello);
                byte[] cadenaOriByte = Encoding.UTF8.GetBytes(cadenaOriginalDocumento);
                byte[] certBatte = Convert.FromBase64String(certBase64);

                X509Certificate x509 = new X509Certificate(certBatte);
                Org.BouncyCastle.X509.X509Certificate bouncyCert = Org.BouncyCastle.Security.DotNetUtilities.FromX509Certificate(x509);

                ISigner sig = SignerUtilities.GetSigner("SHA1WithRSA");
                // Init(false, ...) selects verification mode, which needs only the certificate's
                // public key.
                sig.Init(false, bouncyCert.GetPublicKey());
                sig.BlockUpdate(cadenaOriByte, 0, cadenaOriByte.Length);

                if (sig.VerifySignature(selloSatByte))
                    return true;
                else
                {
                    _mensajeError = "P007 Sello incorrecto, documento mal sellado";
                    return false;
                }
            }
            catch
            {
                _mensajeError = "P007 No pudo validarse el sello";
                return false;
            }
        }

        /// <summary>
        /// Proves that the key and the certificate match by signing a fixed sample text with the
        /// private key and verifying that signature with the certificate's public key; only a
        /// matching pair verifies. A wrong password replaces the detailed message from Validar with
        /// a shorter one.
        /// </summary>
        public bool ValidarPareja(byte[] cerFile, byte[] keyFile, string password)
        {
            if (!Validar(keyFile, password))
            {
                _mensajeError = "La contraseña del archivo .key no es válida";
                return false;
            }
            else
            {
                byte[] cadena = Encoding.UTF8.GetBytes("EMPRESA DE PRUEBA");
                string cadenaString = System.Text.Encoding.UTF8.GetString(cadena);

                if (GenerarSelloDigital(keyFile, password, cadenaString))
                {
                    // Reads back the signature that GenerarSelloDigital just stored in _sello, so
                    // this step depends on running straight after that call.
                    byte[] selloSatByte = Convert.FromBase64String(_sello);

                    Certificado.Certificado cert = new Certificado.Certificado();

                    // The certificate passes through the Certificado helper and its base64 form
                    // before it is parsed. A false result here returns without setting a message
                    // in this class.
                    if (!cert.LeerCertificado(cerFile))
                        return false;

                    byte[] certBatte = Convert.FromBase64String(cert.CertificadoBase64);

                    X509Certificate x509 = new X509Certificate(certBatte);
                    Org.BouncyCastle.X509.X509Certificate bouncyCert = Org.BouncyCastle.Security.DotNetUtilities.FromX509Certificate(x509);

                    ISigner sig = SignerUtilities.GetSigner("SHA1WithRSA");
                    sig.Init(false, bouncyCert.GetPublicKey());
                    sig.BlockUpdate(cadena, 0, cadena.Length);

                    // A mismatch returns false without a message of its own, so MensajeError keeps
                    // whatever text an earlier call left.
                    if (sig.VerifySignature(selloSatByte))
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Both files must exist; otherwise the result is false with a not-found message.
        /// </summary>
        public bool ValidarPareja(string rutaCer, string rutaKey, string password)
        {
            if (File.Exists(rutaCer) && File.Exists(rutaKey))
            {
                byte[] cerFile = File.ReadAllBytes(rutaCer);
                byte[] keyFile = File.ReadAllBytes(rutaKey);

                return ValidarPareja(cerFile, keyFile, password);
            }
            else
            {
                _mensajeError = "No se pudo encontrar los archivos en la ruta especificada";
                return false;
            }
        }
    }
}
