namespace VelleLio.CFDI.PAC_SF.WSSFT_TEST
{
    using System.ServiceModel;
    using System.Xml.Serialization;

    // Message wrappers of TimbradoPortType (SOAP 1.1, document/literal wrapped).
    [MessageContract(WrapperName = "cancelar", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class cancelarRequest
    {
        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public string usuario;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 1)]
        [XmlElement(IsNullable = true)]
        public string password;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 2)]
        [XmlElement("uuids", IsNullable = true)]
        public string[] uuids;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 3)]
        [XmlElement(DataType = "base64Binary", IsNullable = true)]
        public byte[] derCertCSD;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 4)]
        [XmlElement(DataType = "base64Binary", IsNullable = true)]
        public byte[] derKeyCSD;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 5)]
        [XmlElement(IsNullable = true)]
        public string contrasenaCSD;
    }

    [MessageContract(WrapperName = "cancelarResponse", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class cancelarResponse
    {
        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public VelleLio.CFDI.PAC_SF.WSSFT_UTILS_TEST.CFDICancelacion @return;
    }

    [MessageContract(WrapperName = "enviarSolicitudCancelacion", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class enviarSolicitudCancelacionRequest
    {
        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public string usuario;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 1)]
        [XmlElement(IsNullable = true)]
        public string password;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 2)]
        [XmlElement(DataType = "base64Binary", IsNullable = true)]
        public byte[] solicitudCancelacion;
    }

    [MessageContract(WrapperName = "enviarSolicitudCancelacionResponse", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class enviarSolicitudCancelacionResponse
    {
        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public VelleLio.CFDI.PAC_SF.WSSFT_UTILS_TEST.CFDICancelacion @return;
    }

    [MessageContract(WrapperName = "timbrarBase64", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class timbrarBase64Request
    {
        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public string usuario;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 1)]
        [XmlElement(IsNullable = true)]
        public string password;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 2)]
        [XmlElement(IsNullable = true)]
        public string cfdiBase64;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 3)]
        public bool zip;
    }

    [MessageContract(WrapperName = "timbrarBase64Response", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class timbrarBase64Response
    {
        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public VelleLio.CFDI.PAC_SF.WSSFT_UTILS_TEST.CFDICertificacion @return;
    }

    [MessageContract(WrapperName = "timbrar", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class timbrarRequest
    {
        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public string usuario;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 1)]
        [XmlElement(IsNullable = true)]
        public string password;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 2)]
        [XmlElement(DataType = "base64Binary", IsNullable = true)]
        public byte[] cfdi;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 3)]
        public bool zip;
    }

    [MessageContract(WrapperName = "timbrarResponse", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class timbrarResponse
    {
        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public VelleLio.CFDI.PAC_SF.WSSFT_UTILS_TEST.CFDICertificacion @return;
    }

    [MessageContract(WrapperName = "cancelarBase64", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class cancelarBase64Request
    {
        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public string usuario;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 1)]
        [XmlElement(IsNullable = true)]
        public string password;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 2)]
        [XmlElement("uuids", IsNullable = true)]
        public string[] uuids;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 3)]
        [XmlElement(IsNullable = true)]
        public string derCertCSDBase64;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 4)]
        [XmlElement(IsNullable = true)]
        public string derKeyCSDBase64;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 5)]
        [XmlElement(IsNullable = true)]
        public string contrasenaCSD;
    }

    [MessageContract(WrapperName = "cancelarBase64Response", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class cancelarBase64Response
    {
        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public VelleLio.CFDI.PAC_SF.WSSFT_UTILS_TEST.CFDICancelacion @return;
    }

}
