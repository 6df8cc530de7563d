/*
 * A SOAP client with a single synchronous operation that sends a document number, an XML string
 * and an action string and returns a true-or-false reply. The endpoint URL comes from the
 * appSettings key read in the constructor.
 */
namespace ToxicWeb.I150_EPSService {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="EPS0020Soap", Namespace="http://tempuri.org/")]
    public class EPS0020 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public EPS0020() {
            this.Url = System.Configuration.ConfigurationSettings.AppSettings["ToxicWeb.I150_EPSService.EPS0020"];
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CertificateWebService", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CertificateWebService(string strDocNo, string strXml, string strAction) {
            // The three strings go in order as strDocNo, strXml and strAction elements, and
            // results[0] holds the returned bool.
            object[] results = this.Invoke("CertificateWebService", new object[] {
                        strDocNo,
                        strXml,
                        strAction});
            return ((bool)(results[0]));
        }
    }
}
