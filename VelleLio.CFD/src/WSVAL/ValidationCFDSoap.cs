using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Web.Services;

namespace VelleLio.CFD.WSVAL
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(ConfigurationName="WSVAL.ValidationCFDSoap")]
	public interface ValidationCFDSoap
	{
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidarComprobante", ReplyAction="*")]
		VelleLio.CFD.WSVAL.ValidarComprobanteResponse ValidarComprobante(VelleLio.CFD.WSVAL.ValidarComprobanteRequest request);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidarComprobanteUnitario", ReplyAction="*")]
		VelleLio.CFD.WSVAL.ValidarComprobanteUnitarioResponse ValidarComprobanteUnitario(VelleLio.CFD.WSVAL.ValidarComprobanteUnitarioRequest request);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ActualizarDatosFuentes", ReplyAction="*")]
		VelleLio.CFD.WSVAL.ActualizarDatosFuentesResponse ActualizarDatosFuentes(VelleLio.CFD.WSVAL.ActualizarDatosFuentesRequest request);
	}
}
