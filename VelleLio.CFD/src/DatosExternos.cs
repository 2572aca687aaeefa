/*
 * Stores validation results in a Hashtable under fixed string keys and reads them back as flags.
 * Each validity flag is true when its key is absent, so an empty table counts as valid. A key that
 * is present must hold a boxed bool, or the cast throws. EsCFDValido combines seven of these flags
 * and leaves the signature flag out.
 */
using System.Collections;

namespace VelleLio.CFD
{
	public class DatosExternos: Hashtable
	{
		/// <summary>
		/// Checks only that the key exists; the stored value is never read.
		/// </summary>
		public bool TieneFirma { get { return ContainsKey("Firma"); } }

		public bool TieneEstructuraValida
		{
			get
			{
				if (ContainsKey("EstructuraValida"))
					return (bool)this["EstructuraValida"];
				else
					return true;
			}
		}

		public bool TieneSerieFolioValido
		{
			get
			{
				if (ContainsKey("SerieFolioValido"))
					return (bool)this["SerieFolioValido"];
				else
					return true;
			}
		}

		public bool TieneFechaCertificadoValida
		{
			get
			{
				if (ContainsKey("FechaCertificadoValida"))
					return (bool)this["FechaCertificadoValida"];
				else
					return true;
			}
		}

		public bool TieneCertificadoValido
		{
			get
			{
				if (ContainsKey("CertificadoValido"))
					return (bool)this["CertificadoValido"];
				else
					return true;
			}
		}

		public bool TieneCadenaOriginalValida
		{
			get
			{
				if (ContainsKey("CadenaOriginalValida"))
					return (bool)this["CadenaOriginalValida"];
				else
					return true;
			}
		}

		public bool TieneEstandarCodificacionValida
		{
			get
			{
				// This key carries the Tiene prefix, unlike the other flags, so writers must use
				// this exact spelling.
				if (ContainsKey("TieneEstandarCodificacionValida"))
					return (bool)this["TieneEstandarCodificacionValida"];
				else
					return true;
			}
		}

		public bool TieneEncabezadoValido
		{
			get
			{
				if (ContainsKey("EncabezadoValido"))
					return (bool)this["EncabezadoValido"];
				else
					return true;
			}
		}

		/// <summary>
		/// Returns false when any one of the seven flags is false. For example, a table holding
		/// only CertificadoValido = false yields false, while an empty table yields true.
		/// </summary>
		public bool EsCFDValido()
		{
			if (TieneEstructuraValida
				&& TieneSerieFolioValido
				&& TieneFechaCertificadoValida
				&& TieneCertificadoValido
				&& TieneCadenaOriginalValida
				&& TieneEstandarCodificacionValida
				&& TieneEncabezadoValido) { return true; }

			else { return false; }
		}
	}
}
