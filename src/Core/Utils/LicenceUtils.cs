/*
 * Decides once, when the class is first used, whether a licence file in the options folder carries
 * a valid RSA signature, and exposes the answer as a read-only flag. The static constructor builds
 * a nested key object from the file. That object reads the Key, Name and EMail elements from the
 * XML, then verifies the Base64 Key as a SHA-1 RSA signature over Name followed by EMail. A
 * missing file leaves the flag true. A file that cannot be read or parsed leaves the key null, so
 * verification fails and the flag becomes false.
 */
namespace RalviNor.Hawkeye.Core.Utils
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Security.Permissions;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;

	using RalviNor.Hawkeye.Core.Options;

    [ReflectionPermission(SecurityAction.Deny, MemberAccess = false)]
    internal static class LicenceUtils
    {
        /// <summary>
        /// Assigned only in the static constructor, so its value is fixed for the life of the
        /// process.
        /// </summary>
        private static readonly bool hasValidLicence;


        [ReflectionPermission(SecurityAction.Deny, MemberAccess = false)]
		static LicenceUtils()
        {
            // Starts true, so a missing file, or an exception while building the path or the key
            // object, leaves the licence treated as valid.
            hasValidLicence = true;

            try
            {
                var filename = Path.Combine(CoreApplicationOptions.FolderName, "hawkeye.licence.xml");
                if (File.Exists(filename))
                {
                    var lic = new LicKey(filename);
                    // For example, if the Name element is edited after signing, VerifyData returns
                    // false and the flag becomes false.
                    hasValidLicence = lic.IsValid();
                }
            }
            catch (Exception)
            {
            }
        }



        internal static bool HasValidLicence
        {
            get
            {
                return hasValidLicence;
            }
        }

        [ReflectionPermission(SecurityAction.Deny, MemberAccess = false)]
        private class LicKey
        {
            private string email;
            private string name;
            private string lic;
            private XmlReaderSettings xmlReader = new XmlReaderSettings();
            private XmlWriterSettings xmlWriter = new XmlWriterSettings();
            private SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();

            [ReflectionPermission(SecurityAction.Deny, MemberAccess = false)]
            public LicKey(string filename)
            {
                LoadFromFile(filename);
            }

			/// <summary>
			/// Returns true only when the signature verifies. A null or non-Base64 Key, or a bad
			/// public key, throws inside the try, and the method returns false.
			/// </summary>
			internal bool IsValid()
            {

                try
                {
                    var rsaCrypto = new RSACryptoServiceProvider();
                    rsaCrypto.FromXmlString(PublicKey());
                    if (rsaCrypto.VerifyData(SignatureData(), sha, Convert.FromBase64String(lic)))
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                }

                return false;
            }
			
			/// <summary>
			/// Any read or parse failure is swallowed, which leaves lic, name and email null.
			/// </summary>
			private void LoadFromFile(string filename)
            {
                try
                {
                    string data = File.ReadAllText(filename);
                    LoadFromString(data);
                }
                catch (Exception)
                {
                }
            }

            private void LoadFromString(string data)
            {
                var sr = new StringReader(data);
                var xr = XmlReader.Create(sr);
                LoadFromXmlReader(xr);

                sr.Dispose();
                xr.Close();
            }

            private bool LoadFromXmlReader(XmlReader xr)
            {
                bool result = false;
                try
                {
                    XPathNavigator nav = new XPathDocument(xr).CreateNavigator();

                    // Each element is optional, and a missing one leaves its field null. Only
                    // XmlException is caught here; other exceptions reach LoadFromFile.
                    if (nav.SelectSingleNode("/Hawkeye/Key") != null)
                    {
                        lic = nav.SelectSingleNode("/Hawkeye/Key").Value;
                    }

                    if (nav.SelectSingleNode("/Hawkeye/Name") != null)
                    {
                        name = nav.SelectSingleNode("/Hawkeye/Name").Value;
                    }

                    if (nav.SelectSingleNode("/Hawkeye/EMail") != null)
                    {
                        email = nav.SelectSingleNode("/Hawkeye/EMail").Value;
                    }
                    result = true;
                }
                catch (XmlException)
                {
                }
                return result;
            }

            /// <summary>
            /// Holds only the public half of the key, in the XML form that FromXmlString expects.
            /// That is enough to verify a signature.
            /// </summary>
            private string PublicKey()
            {
                return "<RSAKeyValue><Modulus>"
                        + "xVQMBjqzgbtrb2FrNnT/6THAmOvP11MFpyF63teKv1oyDKvyEIgL"
                        + "UiLC4pYPo7SdxyULeK36muWIVjRoobXQww=="
                        + "</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
            }

            /// <summary>
            /// Joins Name and EMail with no separator, so "Ann" and "a@b" sign the bytes of
            /// "Anna@b". A null field appends nothing.
            /// </summary>
            private byte[] SignatureData()
            {
                var result = new StringBuilder();
                result.Append(this.name);
                result.Append(this.email);
                return System.Text.Encoding.UTF8.GetBytes(result.ToString());
            }
        }
    }
}
