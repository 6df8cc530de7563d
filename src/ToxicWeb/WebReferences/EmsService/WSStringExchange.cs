/*
 * A SOAP client for a remote service with encrypt and decrypt operations, each for one string or
 * for six strings at once, and each callable synchronously or through a Begin/End pair. The
 * endpoint comes from configuration, and every call sends its arguments by position and casts the
 * first element of the reply to the return type.
 */
namespace ToxicWeb.EmsService {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WSStringExchangeSoap", Namespace="http://tempuri.org/")]
    public class WSStringExchange : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public WSStringExchange() {
            // The endpoint URL is read from appSettings under this key when the proxy is built, so
            // the service address can change without rebuilding.
            this.Url = System.Configuration.ConfigurationSettings.AppSettings["ToxicWeb.EmsService.WSStringExchange"];
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Encrypt", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Encrypt(string data) {
            // Invoke finds this method by name to read its SOAP attribute, wraps the argument in
            // an Encrypt element of the request namespace and posts it. It returns the reply's
            // values with the return value first.
            object[] results = this.Invoke("Encrypt", new object[] {
                        data});
            return ((string)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginEncrypt(string data, System.AsyncCallback callback, object asyncState) {
            // Returns at once, and the callback runs when the reply arrives; the IAsyncResult must
            // be passed to EndEncrypt to get the value.
            return this.BeginInvoke("Encrypt", new object[] {
                        data}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndEncrypt(System.IAsyncResult asyncResult) {
            // EndInvoke waits for the call to finish if it has not, and throws any SOAP fault or
            // transport error the call met.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EncryptMulti", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] EncryptMulti(string data1, string data2, string data3, string data4, string data5, string data6) {
            // The six strings go as separate elements data1 to data6, in order, and the reply is
            // one string array.
            object[] results = this.Invoke("EncryptMulti", new object[] {
                        data1,
                        data2,
                        data3,
                        data4,
                        data5,
                        data6});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginEncryptMulti(string data1, string data2, string data3, string data4, string data5, string data6, System.AsyncCallback callback, object asyncState) {
            // Async form of EncryptMulti; pass the result to EndEncryptMulti.
            return this.BeginInvoke("EncryptMulti", new object[] {
                        data1,
                        data2,
                        data3,
                        data4,
                        data5,
                        data6}, callback, asyncState);
        }
        
        /// <remarks/>
        public string[] EndEncryptMulti(System.IAsyncResult asyncResult) {
            // Gives the same array EncryptMulti would return.
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Decrypt", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Decrypt(string data) {
            // Same exchange as Encrypt, under the Decrypt action and element.
            object[] results = this.Invoke("Decrypt", new object[] {
                        data});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDecrypt(string data, System.AsyncCallback callback, object asyncState) {
            // Async form of Decrypt; finish with EndDecrypt.
            return this.BeginInvoke("Decrypt", new object[] {
                        data}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndDecrypt(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DecryptMulti", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] DecryptMulti(string data1, string data2, string data3, string data4, string data5, string data6) {
            // Same six-argument exchange as EncryptMulti, under the DecryptMulti action.
            object[] results = this.Invoke("DecryptMulti", new object[] {
                        data1,
                        data2,
                        data3,
                        data4,
                        data5,
                        data6});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDecryptMulti(string data1, string data2, string data3, string data4, string data5, string data6, System.AsyncCallback callback, object asyncState) {
            // Async form of DecryptMulti; finish with EndDecryptMulti.
            return this.BeginInvoke("DecryptMulti", new object[] {
                        data1,
                        data2,
                        data3,
                        data4,
                        data5,
                        data6}, callback, asyncState);
        }
        
        /// <remarks/>
        public string[] EndDecryptMulti(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
    }
}
