/*
 * Fetches an XML document from a web service and reads single decrypted values out of it. consulta
 * must run before getValueXML, because it fills the shared xmlDoc that getValueXML queries.
 */
using System;
using System.Xml;
using EncodeDecode;
using UnityEngine;

namespace WS
{
    public class WSSH
    {
        XmlDocument xmlDoc;
        Criptografia crip = new Criptografia();

        public void consulta(string param)
        {
            string url = Environment.GetEnvironmentVariable ("WSSH_URL") ?? "https://www.shop-service.example/WSSH/index.php?";
            // param is appended as-is, so it should carry the query string that follows the
            // trailing "?".
            url += param;
            Debug.Log(url);
            XmlTextReader reader = new XmlTextReader(url);
            // A null resolver keeps the reader from fetching external resources such as DTDs.
            reader.XmlResolver = null;

            xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(reader);
            }
            finally
            {
                reader.Close();
            }
        }
        public String getValueXML(String node, String tag)
        {
            XmlElement elem = xmlDoc.SelectSingleNode("//" + node) as XmlElement;
            // Only the first matching tag under the first matching node is read; a missing node or
            // tag throws.
            String value = elem.GetElementsByTagName(tag)[0].InnerText;
            return crip.Descriptar(value);
        }
        string LimpaStringBase64(string Texto)
        {
            char[] texto_array = Texto.ToCharArray();
            string retorno = String.Empty;

            for (int i = 0; texto_array.Length > i; i++)
            {
                // Keeps only Base64 alphabet characters, so "ab\n=" becomes "ab=".
                if (("0123456789" +
                     "ABCDEFGHIJKLMNOPQRSTUVWXYZ" +
                     "abcdefghijklmnopqrstuvwxyz" +
                     "/+=").IndexOf(texto_array[i]) > -1)
                {
                    retorno += texto_array[i];
                }
            }
           
            return retorno;
        }
    }
}
