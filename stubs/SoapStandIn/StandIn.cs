// Stand-in for the SOAP services behind the WCF client proxies (blwws, syncstatus, ThirdpartyService),
// which cannot be had here. A plain SOAP 1.1 responder on 127.0.0.1: for a request whose body holds
// <Op xmlns=ns>params</Op> it answers <OpResponse xmlns=ns>params</OpResponse>, so ref/out parameters
// come back as sent. The contracts given tell which SOAPAction returns a value type: its <OpResult>
// holds that type's default (the proxies cannot unbox a missing one); other results stay empty.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace SoapStandIn
{
    public class StandIn
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Type> results = new Dictionary<string, Type>();

        /// <summary>Starts answering the operations of contracts at prefix, e.g. "http://127.0.0.1:18081/".</summary>
        public StandIn(string prefix, params Type[] contracts)
        {
            foreach (var m in contracts.SelectMany(c => c.GetMethods()))
                foreach (OperationContractAttribute a in m.GetCustomAttributes(typeof(OperationContractAttribute), false))
                    results[a.Action] = m.ReturnType;
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                XElement op = XDocument.Load(ctx.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                var answer = new XElement(op.Name.Namespace + (op.Name.LocalName + "Response"));
                Type result;
                if (results.TryGetValue(ctx.Request.Headers["SOAPAction"].Trim('"'), out result) && result.IsValueType && result != typeof(void))
                    answer.Add(new XElement(op.Name.Namespace + (op.Name.LocalName + "Result"), Activator.CreateInstance(result)));
                answer.Add(op.Elements());
                var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap.NamespaceName), new XElement(Soap + "Body", answer));
                byte[] bytes = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
                ctx.Response.ContentType = "text/xml; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Stop() { listener.Close(); }
    }
}
