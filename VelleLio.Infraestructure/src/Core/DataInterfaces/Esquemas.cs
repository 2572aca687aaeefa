namespace VelleLio.Infraestructure.Core.DataInterfaces
{
	/// <summary>
	/// The invoicing scheme of a comprobante (the esquema column of tblCFD): electronic CFD, printed (preimpreso) CFD, or
	/// both (0, no filter by scheme); VMCEZ is taken as printed.
	/// </summary>
	public enum Esquemas
	{
		Ambos = 0,
		Electronico = 1,
		Preimpreso = 2,
		VMCEZ = 7
	}
}
