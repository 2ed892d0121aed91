/*
 * Exercises PortalConfig's XML editing helpers against small configuration documents built in
 * memory. Every test creates its own PortalConfig and XmlDocument, so no state carries from one
 * test to the next. Most tests concatenate an XML string, load it through a StringReader, call one
 * PortalConfig method, and check the returned code (a string, for retrieval). They then re-query
 * the same document with XPath to confirm the edit was made in place. The expected codes pin down
 * per-method conventions: 1 means a change was made, while bad arguments and absent targets map to
 * 0 or -1 depending on the method. Attribute sets are passed as flat ArrayLists of alternating
 * names and values.
 */
using NUnit.Framework;
using System.Xml;
using System.Collections;
using System.IO;

namespace ConfigFileUpgradeLibrary.Tests
{
    /// <summary>
    /// No setup or teardown method is declared in this fixture. Each case depends only on the
    /// document and arguments it builds for itself, so tests can run in any order.
    /// </summary>
    [TestFixture]
    public class PortalConfigTests
    {

        /// <summary>
        /// The name, value and provider are all non-empty, so the null document is the only invalid
        /// input. The connection-string helper signals rejection with 0, not the -1 used by the
        /// generic element helpers further down.
        /// </summary>
        [Test]
        public void CannotAddOrUpdateConnectionStringWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            string connectionStringName = "name";
            string connectionString = "connectionString";
            string connectionStringProvider = "provider";
            // Assert.That with a bool only reports pass or fail. A wrong code shows up as a failed
            // condition rather than as the actual number returned.
            Assert.That(objectUnderTest.AddOrUpdateConnectionStringToConfig(null,
                connectionStringName, connectionString, connectionStringProvider) == 0);
        }

        /// <summary>
        /// The bare configuration root is otherwise acceptable: the section-creation test below
        /// starts from the same root and expects 1. So the expected 0 here can only come from the
        /// empty name argument.
        /// </summary>
        [Test]
        public void CannotAddOrUpdateConnectionStringWhenNameIsEmpty()
        {
            // Inside a verbatim literal a doubled quote yields one quote character, so these two
            // pieces join into <?xml version="1.0"?><configuration></configuration>.
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string connectionStringName = "";
            string connectionString = "connectionString";
            string connectionStringProvider = "provider";
            XmlDocument doc = new XmlDocument();
            // XmlDocument.Load parses the text from the StringReader. A malformed fixture would
            // throw here, before the method under test is reached, and the test would fail on
            // parsing rather than on the assertion.
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.AddOrUpdateConnectionStringToConfig(doc,
                connectionStringName, connectionString, connectionStringProvider) == 0);
        }

        /// <summary>
        /// Same bare root as the empty-name case, but here only the connection string value is
        /// empty. The expected 0 shows that an empty value is rejected just like an empty name.
        /// </summary>
        [Test]
        public void CannotAddOrUpdateConnectionStringWhenConnectionStringIsEmpty()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string connectionStringName = "name";
            string connectionString = "";
            string connectionStringProvider = "provider";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.AddOrUpdateConnectionStringToConfig(doc,
                connectionStringName, connectionString, connectionStringProvider) == 0);
        }

        /// <summary>
        /// The fixture holds exactly one add entry named Placeholder. The check reads the first add
        /// element with that name, so an update that appended a duplicate after the original would
        /// leave old values in place and fail. The update must rewrite connectionString and
        /// providerName on the existing entry.
        /// </summary>
        [Test]
        public void CanUpdateConnectionStringWhenEntryAlreadyExists()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString+="<connectionStrings>";
            // In a regular string literal each attribute quote is escaped as a backslash quote.
            // This produces the same markup as the doubled quotes used in the verbatim literals
            // elsewhere.
            xmlString+="<add name=\"Placeholder\" connectionString=\"OldConnectionString\" providerName=\"Provider\" />";
            xmlString += "</connectionStrings>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string connectionStringName = "Placeholder";
            string connectionString = "NEWCONNECTIONSTRING";
            string connectionStringProvider = "NEWPROVIDER";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.AddOrUpdateConnectionStringToConfig(doc,
                connectionStringName, connectionString, connectionStringProvider) == 1);
            // The name is placed between single quotes in the XPath. With Placeholder the query
            // becomes //configuration/connectionStrings/add[@name='Placeholder']. If nothing
            // matches, the as cast yields null and the following GetAttribute throws, which also
            // fails the test.
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/connectionStrings/add[@name='"+connectionStringName+"']") as XmlElement;
            Assert.That(updatedNode.GetAttribute("connectionString"), Is.EqualTo(connectionString));
            Assert.That(updatedNode.GetAttribute("providerName"), Is.EqualTo(connectionStringProvider));
        }

        /// <summary>
        /// The connectionStrings section exists but is empty, so no entry named NEWNAME can be
        /// found. The expected 1 plus the lookup below show that a missing entry is created with
        /// all three attributes rather than reported as absent.
        /// </summary>
        [Test]
        public void CanAddConnectionStringWhenEntryDoesNotExist()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += "<connectionStrings>";
            xmlString += "</connectionStrings>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string connectionStringName = "NEWNAME";
            string connectionString = "NEWCONNECTIONSTRING";
            string connectionStringProvider = "NEWPROVIDER";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.AddOrUpdateConnectionStringToConfig(doc,
                connectionStringName, connectionString, connectionStringProvider) == 1);
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/connectionStrings/add[@name='" + connectionStringName + "']") as XmlElement;
            // Asserting non-null first makes a missing entry fail as a clear assertion instead of
            // a NullReferenceException on the next line.
            Assert.NotNull(updatedNode);
            Assert.That(updatedNode.GetAttribute("connectionString"), Is.EqualTo(connectionString));
            Assert.That(updatedNode.GetAttribute("providerName"), Is.EqualTo(connectionStringProvider));
        }

        /// <summary>
        /// There is no connectionStrings element at all, only the root. The verification path
        /// requires connectionStrings directly beneath configuration, so returning 1 means the
        /// section itself is created before the add entry is placed in it.
        /// </summary>
        [Test]
        public void CanCreateSectionAndAddConnectionStringWhenConnectionStringSectionDoesNotExist()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string connectionStringName = "NEWNAME";
            string connectionString = "NEWCONNECTIONSTRING";
            string connectionStringProvider = "NEWPROVIDER";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.AddOrUpdateConnectionStringToConfig(doc,
                connectionStringName, connectionString, connectionStringProvider) == 1);
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/connectionStrings/add[@name='" + connectionStringName + "']") as XmlElement;
            Assert.NotNull(updatedNode);
            Assert.That(updatedNode.GetAttribute("connectionString"), Is.EqualTo(connectionString));
            Assert.That(updatedNode.GetAttribute("providerName"), Is.EqualTo(connectionStringProvider));
        }

        /// <summary>
        /// The endpoint helper also reports a null document with 0. Both string arguments are
        /// non-empty, so the null document is the sole cause.
        /// </summary>
        [Test]
        public void CannotSetEndPointAddressForSoapApiWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            string endpointName = "name";
            string endpointAddress = "address";
            Assert.That(objectUnderTest.SetEndPointAddressForSoapApiInConfigFile(null,
                endpointName, endpointAddress) == 0);
        }

        /// <summary>
        /// The endpoint name is empty while the address is filled. The root has no
        /// system.serviceModel element either, so this case shows rejection without saying which
        /// check fires first.
        /// </summary>
        [Test]
        public void CannotSetEndPointAddressForSoapApiWhenNameIsEmpty()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string endpointName = "";
            string endpointAddress = "address";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.SetEndPointAddressForSoapApiInConfigFile(doc,
                endpointName, endpointAddress) == 0);
        }

        /// <summary>
        /// This mirrors the empty-name case with the address empty instead. An empty address is not
        /// written as a blank value; the call is refused with 0.
        /// </summary>
        [Test]
        public void CannotSetEndPointAddressForSoapApiWhenAddressIsEmpty()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string endpointName = "name";
            string endpointAddress = "";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.SetEndPointAddressForSoapApiInConfigFile(doc,
                endpointName, endpointAddress) == 0);
        }

        /// <summary>
        /// A client element exists, but it holds no endpoint named NAME. The call returns 0, and
        /// the Assert.Null below confirms no endpoint was created. Endpoints are only updated,
        /// unlike connection strings, which are added when missing.
        /// </summary>
        [Test]
        public void CannotSetEndPointAddressForSoapApiWhenEndPointDoesNotExist()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.serviceModel>";
            xmlString += @"<client>";
            xmlString += @"</client>";
            xmlString += @"</system.serviceModel>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string endpointName = "NAME";
            string endpointAddress = "NEWADDRESS";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.SetEndPointAddressForSoapApiInConfigFile(doc,
                endpointName, endpointAddress) == 0);
            // The endpoint is located by its name attribute under
            // configuration/system.serviceModel/client, the same place the update is expected to
            // act on.
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.serviceModel/client/endpoint[@name='" + endpointName + "']") as XmlElement;
            Assert.Null(updatedNode);
        }

        /// <summary>
        /// The existing endpoint carries binding, contract and behavior attributes besides address.
        /// Only address is asserted, so the test fixes which attribute changes, going from address
        /// to NEWADDRESS, but says nothing about the others.
        /// </summary>
        [Test]
        public void CanSetEndPointAddressForSoapApiWhenEndPointAlreadyExists()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.serviceModel>";
            xmlString += @"<client>";
            // The endpoint markup uses doubled quotes inside a verbatim literal. Its name
            // attribute NAME is the value the lookup later matches against.
            xmlString += @"<endpoint address=""address"" binding=""wsHttpBinding"" bindingConfiguration=""WSHttpBinding_ISoapApi"" contract=""TalviVelSoapAPI.ISoapApi"" name=""NAME"" behaviorConfiguration=""maxItems"" />";
            xmlString += @"</client>";
            xmlString += @"</system.serviceModel>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string endpointName = "NAME";
            string endpointAddress = "NEWADDRESS";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.SetEndPointAddressForSoapApiInConfigFile(doc,
                endpointName, endpointAddress) == 1);
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.serviceModel/client/endpoint[@name='" + endpointName + "']") as XmlElement;
            Assert.That(updatedNode.GetAttribute("address"), Is.EqualTo(endpointAddress));
        }

        /// <summary>
        /// The API URL helper takes only the document and the URL. An empty URL against a bare root
        /// yields 0, so nothing is written for an empty value.
        /// </summary>
        [Test]
        public void CannotSetApiUrlForRestApiWhenUrlIsEmpty()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string apiUrl = "";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.SetApiUrlForRestApiInConfigFile(doc,
                apiUrl) == 0);
        }

        /// <summary>
        /// NEWURL is valid, but the root has no TalviVelRestService element. The 0 result and the
        /// null lookup afterwards show that this element is never created by the call.
        /// </summary>
        [Test]
        public void CannotSetApiUrlForRestApiWhenNodeDoesNotExist()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string apiUrl = "NEWURL";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.SetApiUrlForRestApiInConfigFile(doc,
                apiUrl) == 0);
            // The check targets a TalviVelRestService element directly under configuration, which
            // is where the positive test below puts it.
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/TalviVelRestService") as XmlElement;
            Assert.Null(updatedNode);
        }

        /// <summary>
        /// The element exists with ApiUrl set to dev.restapi.example. After the call, the same
        /// attribute must read NEWADDRESS, so the helper overwrites the existing attribute value in
        /// place.
        /// </summary>
        [Test]
        public void CanSetApiUrlForRestApiWhenNodeAlreadyExists()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<TalviVelRestService ApiUrl=""dev.restapi.example"" />";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string apiUrl = "NEWADDRESS";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.SetApiUrlForRestApiInConfigFile(doc,
                apiUrl) == 1);
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/TalviVelRestService") as XmlElement;
            Assert.That(updatedNode.GetAttribute("ApiUrl"), Is.EqualTo(apiUrl));
        }

        /// <summary>
        /// The Quartz helper takes the document, a scheduler instance name and a connection string.
        /// A null document yields 0 even though both strings are set.
        /// </summary>
        [Test]
        public void CannotUpdateQuartzConnectionStringWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            string instanceName = "name";
            string connectionString = "connectionString";
            Assert.That(objectUnderTest.UpdateQuartzConnectionStringInConfig(null,
                instanceName, connectionString) == 0);
        }

        /// <summary>
        /// An empty instance name with a valid connection string and a bare root is refused with 0.
        /// </summary>
        [Test]
        public void CannotUpdateQuartzConnectionStringWhenNameIsEmpty()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string instanceName = "";
            string connectionString = "connectionString";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateQuartzConnectionStringInConfig(doc,
                instanceName, connectionString) == 0);
        }

        /// <summary>
        /// Here the instance name is set but the connection string is empty. This is also 0, so
        /// both strings are required.
        /// </summary>
        [Test]
        public void CannotUpdateQuartzConnectionStringWhenConnectionStringIsEmpty()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string instanceName = "name";
            string connectionString = "";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateQuartzConnectionStringInConfig(doc,
                instanceName, connectionString) == 0);
        }

        /// <summary>
        /// Both arguments are valid but no Quartz.NET element exists. The 0 therefore covers a
        /// failed lookup, in contrast to the connection-string helper, which creates what it cannot
        /// find.
        /// </summary>
        [Test]
        public void CannotUpdateQuartzConnectionStringWhenEntryDoesNotExist()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string instanceName = "name";
            string connectionString = "connectionString";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateQuartzConnectionStringInConfig(doc,
                instanceName, connectionString) == 0);
        }

        /// <summary>
        /// The element's quartz.scheduler.instanceName is instanceName, the same as the argument,
        /// so it is found. Its connection string attribute goes from wsHttpBinding to
        /// connectionString. Only the data-source attribute is checked after the update.
        /// </summary>
        [Test]
        public void CanUpdateQuartzConnectionStringWhenEntryAlreadyExists()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            // Dots are legal in XML names, so Quartz.NET is an element name and
            // quartz.scheduler.instanceName is one attribute name, not a path.
            xmlString += @"<Quartz.NET quartz.scheduler.instanceName=""instanceName"" quartz.dataSource.default.connectionString=""wsHttpBinding"" />";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            string instanceName = "instanceName";
            string connectionString = "connectionString";
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateQuartzConnectionStringInConfig(doc,
                instanceName, connectionString) == 1);
            // The leading single slash anchors the path at the document root, and the attribute
            // predicate selects the element by instance name. Because dotted names are ordinary
            // XML names, the predicate needs no escaping.
            XmlElement updatedNode = doc.SelectSingleNode("/configuration/Quartz.NET[@quartz.scheduler.instanceName='" + instanceName + "']") as XmlElement;
            Assert.That(updatedNode.GetAttribute("quartz.dataSource.default.connectionString"), Is.EqualTo(connectionString));
        }


        /// <summary>
        /// All four certificate arguments are empty and the document is null. The expected 0 only
        /// shows that this combination is refused.
        /// </summary>
        [Test]
        public void CannotUpdateClientCertificateInHiveEndpointWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            Assert.That(objectUnderTest.UpdateClientCertificateInHiveEndpointInConfig(null, "", "", "", "") == 0);
        }

       /// <summary>
       /// The arguments are empty and the root lacks the behavior element, so both conditions for
       /// failure hold at once. The test does not separate argument checks from the failed lookup.
       /// </summary>
       [Test]
        public void CannotUpdateClientCertificateInHiveEndpointWhenTargetIsNotFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateClientCertificateInHiveEndpointInConfig(doc, "", "", "", "") == 0);
        }

       /// <summary>
       /// The fixture nests a clientCertificate inside a behavior named hiveEndpointBehavior. The
       /// call must rewrite all four certificate attributes on that element.
       /// </summary>
       [Test]
       public void CanUpdateClientCertificateInHiveEndpointWhenTargetIsFound()
       {
           // This fixture has no XML declaration. Load accepts a document without one, so the
           // declaration in other fixtures is not required.
           string xmlString = "<configuration>";
           xmlString += "<system.serviceModel>";
           xmlString += "<behaviors>";
           xmlString += "<endpointBehaviors>";
           xmlString += "<behavior name=\"hiveEndpointBehavior\">";
           xmlString += "<clientCredentials>";
           xmlString += "<clientCertificate storeLocation=\"locTest\" storeName=\"nameTest\" x509FindType=\"findTest\" findValue=\"findValuteste\" />";
           xmlString += "</clientCredentials>";
           xmlString += "</behavior>";
           xmlString += "</endpointBehaviors>";
           // A space before the closing bracket of an end tag is allowed in XML, so this line
           // still closes the behaviors element.
           xmlString += "</behaviors >";
           xmlString += "</system.serviceModel>";
           xmlString += "</configuration>";


           string newLocation = "NewLocation";
           string newStoreName = "NewStoreName";
           string newFindType = "newFindType";
           string newFindValue = "newFindValue";
           PortalConfig objectUnderTest = new PortalConfig();
           XmlDocument doc = new XmlDocument();
           doc.Load(new StringReader(xmlString));
           // The four new values map in order onto storeLocation, storeName, x509FindType and
           // findValue, as the assertions below confirm attribute by attribute.
           Assert.That(objectUnderTest.UpdateClientCertificateInHiveEndpointInConfig(doc, newLocation, newStoreName, newFindType, newFindValue) == 1);
           // The behavior is picked by its name attribute. Only the clientCertificate under the
           // behavior named hiveEndpointBehavior is expected to change.
           XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.serviceModel/behaviors/endpointBehaviors/behavior[@name='hiveEndpointBehavior']/clientCredentials/clientCertificate") as XmlElement;
           Assert.That(updatedNode.GetAttribute("storeLocation"), Is.EqualTo(newLocation));
           Assert.That(updatedNode.GetAttribute("storeName"), Is.EqualTo(newStoreName));
           Assert.That(updatedNode.GetAttribute("x509FindType"), Is.EqualTo(newFindType));
           Assert.That(updatedNode.GetAttribute("findValue"), Is.EqualTo(newFindValue));
       }

       /// <summary>
       /// The log-location helper reports a null document with 0, here combined with an empty path.
       /// </summary>
       [Test]
       public void CannotUpdateLogLocationWhenDocumentIsNull()
       {
           PortalConfig objectUnderTest = new PortalConfig();
           Assert.That(objectUnderTest.UpdateLogLocationInWebConfig(null, "") == 0);
       }

       /// <summary>
       /// A loaded document with an empty log path is also 0, so an empty path is never written
       /// into the Logging element.
       /// </summary>
       [Test]
       public void CannotUpdateLogLocationWhenLogPathIsEmpty()
       {
           string xmlString = @"<?xml version=""1.0""?><configuration>";
           xmlString += @"</configuration>";

           PortalConfig objectUnderTest = new PortalConfig();
           XmlDocument doc = new XmlDocument();
           doc.Load(new StringReader(xmlString));
           Assert.That(objectUnderTest.UpdateLogLocationInWebConfig(doc, "") == 0);
       }
       
       /// <summary>
       /// The path is non-empty but there is no Logging element, so 0 covers the lookup miss as
       /// well.
       /// </summary>
       [Test]
        public void CannotUpdateLogLocationWhenTargetIsNotFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateLogLocationInWebConfig(doc, "logpath") == 0);
        }

       /// <summary>
       /// The Logging element's logPath changes from logpath to newLogPath. The enabled, minLevel
       /// and archiveEnabled attributes are not asserted, so only logPath is covered.
       /// </summary>
       [Test]
       public void CanUpdateLogLocationWhenTargetIsFound()
       {
           string xmlString = "<?xml version=\"1.0\"?><configuration>";
           xmlString += "<Logging enabled=\"true\" logPath=\"logpath\" minLevel=\"Info\" archiveEnabled=\"true\" />";
           xmlString += "</configuration>";

           string newLogPath = "newLogPath";
           PortalConfig objectUnderTest = new PortalConfig();
           XmlDocument doc = new XmlDocument();
           doc.Load(new StringReader(xmlString));
           Assert.That(objectUnderTest.UpdateLogLocationInWebConfig(doc, newLogPath) == 1);
           XmlElement updatedNode = doc.SelectSingleNode("//configuration/Logging") as XmlElement;
           Assert.That(updatedNode.GetAttribute("logPath"), Is.EqualTo(newLogPath));
       }

        /// <summary>
        /// The NLog file-location helper takes a target name and a log path. A null document with
        /// both empty returns 0.
        /// </summary>
        [Test]
        public void CannotUpdateNLogFileLocationInWebConfigWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            Assert.That(objectUnderTest.UpdateNLogFileLocationInWebConfig(null, "", "") == 0);
        }

        /// <summary>
        /// An empty target name with a valid location is refused with 0, the same code as a null
        /// document for this helper.
        /// </summary>
        [Test]
        public void CannotUpdateNLogFileLocationWhenTargetIsEmpty()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            string logLocation = "logLocation";
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateNLogFileLocationInWebConfig(doc, "", logLocation) == 0);
        }

        /// <summary>
        /// A valid target name with an empty log path is refused with 0, so both strings must be
        /// non-empty.
        /// </summary>
        [Test]
        public void CannotUpdateNLogFileLocationWhenLogPathIsEmpty()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            string target = "targetName";
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateNLogFileLocationInWebConfig(doc, target, "") == 0);
        }

        /// <summary>
        /// Both arguments are valid but there is no nlog section under configuration. The failed
        /// lookup is reported with 0, the same as bad arguments.
        /// </summary>
        [Test]
        public void CannotUpdateNLogFileLocationWhenTargetIsNotFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            string target = "targetName";
            string logLocation = "logLocation";
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateNLogFileLocationInWebConfig(doc, target, logLocation) == 0);
        }

        /// <summary>
        /// The target named f under configuration/nlog/targets has its fileName changed from test
        /// to logLocation. The nlog element here declares no namespace, so plain XPath reaches it,
        /// unlike the namespaced fixtures near the end of the file.
        /// </summary>
        [Test]
        public void CanUpdateNLogFileLocationWhenTargetIsFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += "<nlog>";
            xmlString += "<targets>";
            // The double space inside the tag is just whitespace between the element name and its
            // first attribute and changes nothing.
            xmlString += "<target  name=\"f\" fileName=\"test\" />";
            xmlString += "</targets>";
            xmlString += "</nlog>";
            xmlString += @"</configuration>";

            string target = "f";
            string logLocation = "logLocation";
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateNLogFileLocationInWebConfig(doc, target, logLocation) == 1);
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/nlog/targets/target[@name='f']") as XmlElement;
            Assert.That(updatedNode.GetAttribute("fileName"), Is.EqualTo(logLocation));
        }


        /// <summary>
        /// The archive variant takes a target name, log path and archive path. A null document with
        /// all three empty yields 0.
        /// </summary>
        [Test]
        public void CannotUpdateNLogFileLocationAndArchiveInNlogWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            Assert.That(objectUnderTest.UpdateNLogFileLocationAndArchiveInNlogConfig(null, "", "", "") == 0);
        }

        /// <summary>
        /// The target name is empty while both paths are set. This is refused with 0.
        /// </summary>
        [Test]
        public void CannotUpdateNLogFileLocationAndArchiveInNlogWhenTargetIsEmpty()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            string logLocation = "logLocation";
            string archiveLocation = "archive";
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateNLogFileLocationAndArchiveInNlogConfig(doc, "", logLocation, archiveLocation) == 0);
        }

        /// <summary>
        /// The target name and archive path are set but the log path is empty, which gives 0.
        /// </summary>
        [Test]
        public void CannotUpdateNLogFileLocationAndArchiveInNlogWhenLogPathIsEmpty()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            string target = "targetName";
            string archiveLocation = "archive";
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateNLogFileLocationAndArchiveInNlogConfig(doc, target, "", archiveLocation) == 0);
        }

        /// <summary>
        /// Only the archive path is empty, and that alone yields 0, so all three strings are
        /// required.
        /// </summary>
        [Test]
        public void CannotUpdateNLogFileLocationAndArchiveInNlogWhenArchivePathIsEmpty()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            string target = "targetName";
            string logLocation = "log";
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateNLogFileLocationAndArchiveInNlogConfig(doc, target, logLocation, "") == 0);
        }

        /// <summary>
        /// All strings are valid but the root has no nlog targets. The failed lookup also returns
        /// 0.
        /// </summary>
        [Test]
        public void CannotUpdateNLogFileLocationAndArchiveInNlogWhenTargetIsNotFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            string target = "targetName";
            string archiveLocation = "archiveLocation";
            string logLocation = "logLocation";
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateNLogFileLocationAndArchiveInNlogConfig(doc, target, logLocation, archiveLocation) == 0);
        }

        /// <summary>
        /// The root element here is nlog itself, with no configuration wrapper and no declaration,
        /// as in a standalone NLog file. The call must update both fileName and archiveFileName on
        /// target f.
        /// </summary>
        [Test]
        public void CanUpdateNLogFileLocationAndArchiveInNlogWhenTargetIsFound()
        {
            string xmlString = "<nlog>";
            xmlString += "<targets>";
            xmlString += "<target  name=\"f\" fileName=\"test\" archiveFileName=\"testest\"/>";
            xmlString += "</targets>";
            xmlString += "</nlog>";

            string target = "f";
            string logLocation = "logLocation";
            string archiveLocation = "archiveLocation";
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateNLogFileLocationAndArchiveInNlogConfig(doc, target, logLocation, archiveLocation) == 1);
            // The descendant axis in //nlog also matches the root element, so this finds the
            // target whether or not nlog is wrapped in configuration.
            XmlElement updatedNode = doc.SelectSingleNode("//nlog/targets/target[@name='f']") as XmlElement;
            Assert.That(updatedNode.GetAttribute("fileName"), Is.EqualTo(logLocation));
            Assert.That(updatedNode.GetAttribute("archiveFileName"), Is.EqualTo(archiveLocation));
        }

        /// <summary>
        /// The email-destination helper differs from the file-location helpers: a null document
        /// yields -1, not 0.
        /// </summary>
        [Test]
        public void CannotUpdateNLogEmailDestinationInWebConfigWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            Assert.That(objectUnderTest.UpdateNLogEmailDestinationInWebConfig(null, "", "") == -1);
        }

        /// <summary>
        /// An empty target name is also -1. For this helper, bad arguments share the null-document
        /// code.
        /// </summary>
        [Test]
        public void CannotUpdateNLogEmailDestinationWhenTargetIsEmpty()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            string email = "email";
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateNLogEmailDestinationInWebConfig(doc, "", email) == -1);
        }

        /// <summary>
        /// With a valid target and email but no nlog element, the result is 0. This helper
        /// separates invalid input (-1) from a target that cannot be found (0).
        /// </summary>
        [Test]
        public void CannotUpdateNLogEmailDestinationWhenTargetIsNotFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            string target = "targetName";
            string email = "email";
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateNLogEmailDestinationInWebConfig(doc, target, email) == 0);
        }

        /// <summary>
        /// The target MailTarget has its to attribute changed from test to email. The target is
        /// matched by name, like the file-location targets.
        /// </summary>
        [Test]
        public void CanUpdateNLogEmailDestinationWhenTargetIsFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += "<nlog>";
            xmlString += "<targets>";
            xmlString += "<target  name=\"MailTarget\" to=\"test\" />";
            xmlString += "</targets>";
            xmlString += "</nlog>";
            xmlString += @"</configuration>";

            string target = "MailTarget";
            string email = "email";
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.That(objectUnderTest.UpdateNLogEmailDestinationInWebConfig(doc, target, email) == 1);
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/nlog/targets/target[@name='MailTarget']") as XmlElement;
            Assert.That(updatedNode.GetAttribute("to"), Is.EqualTo(email));
        }


        /// <summary>
        /// The remove helper takes an element XPath, then an attribute name and a value used to
        /// narrow the match; both are empty here. A null document with a non-empty path yields -1.
        /// </summary>
        [Test]
        public void CannotRemoveElementFromWebConfigWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            Assert.That(objectUnderTest.RemoveElementFromConfigFile(null, "test", "", "") == -1);
        }

        /// <summary>
        /// The document is never loaded, so it has no root. Only the empty element path
        /// distinguishes this from the null-document case, and it also yields -1.
        /// </summary>
        [Test]
        public void CannotRemoveElementFromWebConfigWhenNoElementIsProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.That(objectUnderTest.RemoveElementFromConfigFile(doc, "", "", "") == -1);
        }


        /// <summary>
        /// The precondition assert first proves machineKey is absent, so the 0 that follows
        /// reflects a real miss rather than a bad argument.
        /// </summary>
        [Test]
        public void CannotRemoveElementFromWebConfigWhenNotFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"</system.web>";
            
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.Null(updatedNode);
            Assert.That(objectUnderTest.RemoveElementFromConfigFile(doc, "//configuration/system.web/machineKey", "", "") == 0);
        }

        

        /// <summary>
        /// The machineKey element exists before the call. After a return of 1, the same XPath finds
        /// nothing, so the element is detached from system.web.
        /// </summary>
        [Test]
        public void CanRemoveElementFromWebConfig()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            // The attributes hold empty values, but the filter arguments are empty too, so the
            // element is matched by path alone.
            xmlString += @"<machineKey name="""" key="""" />";
            xmlString += @"</system.web>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.NotNull(updatedNode);
            Assert.That(objectUnderTest.RemoveElementFromConfigFile(doc, "//configuration/system.web/machineKey", "", "") == 1);
            updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.Null(updatedNode);
        }

        /// <summary>
        /// An attribute filter of NAME is given but no machineKey exists. The call returns 0 and
        /// the follow-up lookup shows nothing was created.
        /// </summary>
        [Test]
        public void CannotRemoveElementBasedOnNameAttributeWhenElementDoesntExist()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"</system.web>";

            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));

            Assert.That(objectUnderTest.RemoveElementFromConfigFile(doc, "//configuration/system.web/machineKey", "NAME", "") == 0);
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.Null(updatedNode);
        }

        /// <summary>
        /// The element carries someAttribute="NAME". Passing that attribute name and value removes
        /// it, so the third argument is an attribute name and the fourth the value it must hold.
        /// </summary>
        [Test]
        public void CanRemoveElementBasedOnTargetAttribute()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"<machineKey someAttribute=""NAME"" key="""" />";
            xmlString += @"</system.web>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.NotNull(updatedNode);
            Assert.That(objectUnderTest.RemoveElementFromConfigFile(doc, "//configuration/system.web/machineKey", "someAttribute", "NAME") == 1);
            updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.Null(updatedNode);
        }

        /// <summary>
        /// The attribute update helper uses -1 for a null document, here with an empty attribute
        /// list.
        /// </summary>
        [Test]
        public void CannotUpdateElementAttributesInConfigWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            Assert.That(objectUnderTest.AddOrUpdateAttributesInElementInConfig(null, "location", new ArrayList()) == -1);
        }


        /// <summary>
        /// The document is unloaded and the element path empty. As with the other generic helpers,
        /// an empty path yields -1.
        /// </summary>
        [Test]
        public void CannotUpdateElementAttributesInConfigWhenNoElementIsProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.That(objectUnderTest.AddOrUpdateAttributesInElementInConfig(doc, "", new ArrayList()) == -1);
        }

        /// <summary>
        /// The list holds only test, so the count is 1 and test has no value to pair with. An odd
        /// count is rejected with -1.
        /// </summary>
        [Test]
        public void CannotUpdateElementAttributesInConfigWhenAttributeListDoesNotConformToPairedStructure()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            ArrayList attributeList = new ArrayList();
            attributeList.Add("test");
            Assert.That(objectUnderTest.AddOrUpdateAttributesInElementInConfig(doc, "location", attributeList) == -1);
        }

        /// <summary>
        /// The empty list has zero pairs, so it is well formed. The -1 therefore comes from the
        /// absent machineKey: this helper reports a missing element as -1, whereas
        /// RemoveElementFromConfigFile gives 0.
        /// </summary>
        [Test]
        public void CannotAddorUpdateAttributesInConfigWhenElementDoesntExist()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            ArrayList attributeList = new ArrayList();
            Assert.That(objectUnderTest.AddOrUpdateAttributesInElementInConfig(doc, "//configuration/system.web/machineKey", attributeList) == -1);
        }

        /// <summary>
        /// The list is one pair: index 0 holds the name MissingAttribute and index 1 its value
        /// NEWNAME. Since the attribute is absent beforehand and present afterwards, the helper
        /// adds new attributes as well as updating existing ones.
        /// </summary>
        [Test]
        public void CanAddNewAttributesInConfigWhenAttributeDoesntExist()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"<machineKey name=""test"" key=""test"" />";
            xmlString += @"</system.web>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            ArrayList attributeList = new ArrayList();
            attributeList.Add("MissingAttribute");
            attributeList.Add("NEWNAME");
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            // The string indexer on XmlAttributeCollection returns null for an absent attribute,
            // so this asserts that MissingAttribute does not exist yet.
            Assert.Null(updatedNode.Attributes["MissingAttribute"]);
            Assert.That(objectUnderTest.AddOrUpdateAttributesInElementInConfig(doc, "//configuration/system.web/machineKey", attributeList) == 1);
            updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.AreEqual(updatedNode.Attributes["MissingAttribute"].Value, "NEWNAME");
        }

        /// <summary>
        /// The list pairs indices 0 and 1 as name to NEWNAME, and 2 and 3 as key to NEWKEY. Both
        /// attributes start as test, as the preconditions check, and both must be overwritten by
        /// one call.
        /// </summary>
        [Test]
        public void CanUpdateElementAttributesInConfig()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"<machineKey name=""test"" key=""test"" />";
            xmlString += @"</system.web>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            ArrayList attributeList = new ArrayList();
            string newName = "NEWNAME";
            string newKey = "NEWKEY";
            attributeList.Add("name");
            attributeList.Add("NEWNAME");
            attributeList.Add("key");
            attributeList.Add("NEWKEY");
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.AreEqual(updatedNode.Attributes["name"].Value, "test");
            Assert.AreEqual(updatedNode.Attributes["key"].Value, "test");


            // A single call applies every pair in the list. It returns 1 for the whole call, not a
            // count of attributes changed.
            Assert.That(objectUnderTest.AddOrUpdateAttributesInElementInConfig(doc, "//configuration/system.web/machineKey", attributeList) == 1);
            updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.AreEqual(updatedNode.Attributes["name"].Value, newName);
            Assert.AreEqual(updatedNode.Attributes["key"].Value, newKey);



        }


        /// <summary>
        /// The add helper takes a parent XPath, the new element name, a pair list and a reference
        /// XPath. A null document yields -1.
        /// </summary>
        [Test]
        public void CannotAddElementInConfigWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            Assert.That(objectUnderTest.AddElementToConfigFile(null, "parent", "name", new ArrayList(), "ref") == -1);
        }

        /// <summary>
        /// An empty parent path on an unloaded document is refused with -1 before any lookup could
        /// matter.
        /// </summary>
        [Test]
        public void CannotAddElementInConfigWhenNoParentElementIsProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.That(objectUnderTest.AddElementToConfigFile(doc, "", "name", new ArrayList(), "ref") == -1);
        }

        /// <summary>
        /// The parent path is set but the new element's name is empty. This is also -1, since an
        /// element cannot be created without a name.
        /// </summary>
        [Test]
        public void CannotAddElementInConfigWhenElementNameNotProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.That(objectUnderTest.AddElementToConfigFile(doc, "parent", "", new ArrayList(), "ref") == -1);
        }

        /// <summary>
        /// Arguments and pair list are valid, but the path parent matches nothing: from the
        /// document node it selects a root named parent, and the root is configuration. The result
        /// is 0, so an absent parent is told apart from bad arguments.
        /// </summary>
        [Test]
        public void CannotAddElementInConfigWhenParentElementNotFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            ArrayList attributeList = new ArrayList();
            attributeList.Add("test");
            attributeList.Add("test1");
            Assert.That(objectUnderTest.AddElementToConfigFile(doc, "parent", "name", attributeList, "ref") == 0);
        }

        /// <summary>
        /// With an empty reference path, the new element goes at the end of configuration. Before
        /// the call there are two section children; after it, Item(Count - 1) at index 2 must be
        /// newElement carrying test="test1".
        /// </summary>
        [Test]
        public void CanAddElementWithAttributesAtEndofNodeListInConfigWhenParentElementNotFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<section test=""value"" />";
            xmlString += @"<section />";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            ArrayList attributeList = new ArrayList();
            attributeList.Add("test");
            attributeList.Add("test1");
            Assert.That(objectUnderTest.AddElementToConfigFile(doc, "//configuration", "newElement", attributeList, "") == 1);
            XmlNode baseNode = doc.SelectSingleNode("//configuration");
            // ChildNodes counts every kind of child node, not only elements. The fixture is
            // concatenated without whitespace, so the last node can only be an element.
            XmlNodeList children = baseNode.ChildNodes;
            XmlNode target = children.Item(children.Count - 1);
            Assert.AreEqual(target.Name, "newElement");
            Assert.AreEqual(target.Attributes["test"].Value, "test1");

        }

        /// <summary>
        /// The reference path points at section1, so the new element is inserted directly after it.
        /// The expected order is section1, newElement, section2, section3, checked through
        /// section1's NextSibling.
        /// </summary>
        [Test]
        public void CanAddElementWithAttributesAfterReferenceNodeInConfigWhenParentElementNotFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<section1 test=""value"" />";
            xmlString += @"<section2 />";
            xmlString += @"<section3 />";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            ArrayList attributeList = new ArrayList();
            attributeList.Add("test");
            attributeList.Add("test1");
            Assert.That(objectUnderTest.AddElementToConfigFile(doc, "//configuration", "newElement", attributeList, "//configuration/section1") == 1);
            XmlNode baseNode = doc.SelectSingleNode("//configuration");
            // A relative path is evaluated from configuration, so section1 finds that child
            // without repeating the absolute path.
            XmlNode reference = baseNode.SelectSingleNode("section1");
            Assert.AreEqual(reference.NextSibling.Name, "newElement");
            Assert.AreEqual(reference.NextSibling.Attributes["test"].Value, "test1");
        }

     



        /// <summary>
        /// The attribute removal helper takes an element XPath, a value used to pick the element,
        /// and the attribute name. A null document yields -1.
        /// </summary>
        [Test]
        public void CannotRemoveAttributeFromElementInWebConfigWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            Assert.That(objectUnderTest.RemoveAttributeInConfigFile(null, "element", "", "attribute") == -1);
        }

        /// <summary>
        /// An empty element path on an unloaded document yields -1.
        /// </summary>
        [Test]
        public void CannotRemoveAttributeFromElementInWebConfigWhenNoElementIsProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.That(objectUnderTest.RemoveAttributeInConfigFile(doc, "", "", "attribute") == -1);
        }

         /// <summary>
         /// The element path is set but the attribute name is empty, also -1. All three rejection
         /// cases share this code.
         /// </summary>
         [Test]
        public void CannotRemoveAttributeFromElementInWebConfigWhenNoattributeToRemoveIsProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.That(objectUnderTest.RemoveAttributeInConfigFile(doc, "element", "", "") == -1);
        }



        /// <summary>
        /// machineKey exists but has no attribute called missing, as the precondition shows. The
        /// call returns 0, so a missing attribute is reported rather than ignored as success.
        /// </summary>
        [Test]
        public void CannotRemoveAttributeFromElementInWebConfigWhenNotFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"<machineKey name="""" key="""" />";
            xmlString += @"</system.web>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.Null(updatedNode.Attributes["missing"]);
            Assert.That(objectUnderTest.RemoveAttributeInConfigFile(doc, "//configuration/system.web/machineKey", "", "missing") == 0);
        }

        /// <summary>
        /// The name attribute holds notmissing beforehand. After a return of 1, the re-query still
        /// finds machineKey and name is gone, so only the attribute is removed, not its element.
        /// </summary>
        [Test]
        public void CanRemoveAttributeFromElementInWebConfig()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"<machineKey name=""notmissing"" key="""" />";
            xmlString += @"</system.web>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.NotNull(updatedNode.Attributes["name"].Value);
            Assert.That(objectUnderTest.RemoveAttributeInConfigFile(doc, "//configuration/system.web/machineKey", "", "name") == 1);
            updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.Null(updatedNode.Attributes["name"]);
        }

        /// <summary>
        /// The selecting value NAME is given but no machineKey exists. The result is 0 and the
        /// lookup confirms nothing was created.
        /// </summary>
        [Test]
        public void CannotRemoveAttributeFromElementBasedOnNameWhenElementDoesntExist()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"</system.web>";

            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));

            Assert.That(objectUnderTest.RemoveAttributeInConfigFile(doc, "//configuration/system.web/machineKey", "NAME", "missing") == 0);
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.Null(updatedNode);
        }

        /// <summary>
        /// The third argument NAME equals the name attribute of the only machineKey. After the
        /// call, key is gone while the element still resolves, since its Attributes collection is
        /// read without error.
        /// </summary>
        [Test]
        public void CanRemoveAttributeFromElementBasedOnElementName()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"<machineKey name=""NAME"" key="""" />";
            xmlString += @"</system.web>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.NotNull(updatedNode);
            Assert.That(objectUnderTest.RemoveAttributeInConfigFile(doc, "//configuration/system.web/machineKey", "NAME", "key") == 1);
            updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.Null(updatedNode.Attributes["key"]);
        }


        /// <summary>
        /// The retrieval helper takes an element XPath, an identifying attribute name and value,
        /// and the attribute to read. It returns a string, and null for a null document.
        /// </summary>
        [Test]
        public void CannotRetrieveAttributeValueFromElementInWebConfigWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            Assert.Null(objectUnderTest.RetrieveAttributeValueFromConfigFile(null, "element", "elementIdentifier", "indentiferValue", "attributeName"));
        }

        /// <summary>
        /// An empty element path yields null instead of an error code, since the result is the
        /// attribute text itself.
        /// </summary>
        [Test]
        public void CannotRetrieveAttributeValueFromElementInWebConfigWhenNoElementIsProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.Null(objectUnderTest.RetrieveAttributeValueFromConfigFile(doc, "", "elementIdentifier", "indentiferValue", "attributeName"));
        }

        /// <summary>
        /// An empty name for the attribute to read also yields null.
        /// </summary>
        [Test]
        public void CannotRetrieveAttributeValueFromElementInWebConfigWhenNoAttributeNameIsProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.Null(objectUnderTest.RetrieveAttributeValueFromConfigFile(doc, "element", "elementIdentifier", "indentiferValue", ""));
        }

        /// <summary>
        /// machineKey exists, but the path names MissingKey, so no element matches and the result
        /// is null rather than an empty string.
        /// </summary>
        [Test]
        public void CanReturnNullIfElementNotFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"<machineKey name=""NAME"" key=""ReTrIeVe Me"" />";
            xmlString += @"</system.web>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            Assert.IsNull(objectUnderTest.RetrieveAttributeValueFromConfigFile(doc, "//configuration/system.web/MissingKey", "", "", "key"));
        }

        /// <summary>
        /// No identifier is given and there is only one machineKey, so its key is returned. The ==
        /// comparison is exact, so the mixed case and the inner space of ReTrIeVe Me must come back
        /// unchanged.
        /// </summary>
        [Test]
        public void CanRetrieveAttributeValueFromElement()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"<machineKey name=""NAME"" key=""ReTrIeVe Me"" />";
            xmlString += @"</system.web>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.NotNull(updatedNode);
            string key = objectUnderTest.RetrieveAttributeValueFromConfigFile(doc, "//configuration/system.web/machineKey", "", "", "key");
            Assert.That(key == "ReTrIeVe Me");
        }

        /// <summary>
        /// Four machineKey siblings differ only in name. Asking for name equal to NODE3 must return
        /// the third key, ReTrIeVe Me3, not the first match.
        /// </summary>
        [Test]
        public void CanRetrieveAttributeValueFromElementUsingElementIdentiferWhenMultipleSameNodesExist()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"<machineKey name=""NODE1"" key=""ReTrIeVe Me1"" />";
            xmlString += @"<machineKey name=""NODE2"" key=""ReTrIeVe Me2"" />";
            xmlString += @"<machineKey name=""NODE3"" key=""ReTrIeVe Me3"" />";
            xmlString += @"<machineKey name=""NODE4"" key=""ReTrIeVe Me4"" />";
            xmlString += @"</system.web>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            // SelectSingleNode returns only the first match, NODE1. This precondition merely
            // proves the elements exist and plays no part in choosing NODE3.
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.NotNull(updatedNode);
            string key = objectUnderTest.RetrieveAttributeValueFromConfigFile(doc, "//configuration/system.web/machineKey", "name", "NODE3", "key");
            Assert.That(key == "ReTrIeVe Me3");
        }


        /// <summary>
        /// Identifier name and value are both empty and four elements match, so the first in
        /// document order wins and ReTrIeVe Me1 is expected.
        /// </summary>
        [Test]
        public void CanRetrieveTargetAttributeOfFirstElementInCollectionOfElmentsUsingNoElementIdentifer()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"<machineKey name=""NODE1"" key=""ReTrIeVe Me1"" />";
            xmlString += @"<machineKey name=""NODE2"" key=""ReTrIeVe Me2"" />";
            xmlString += @"<machineKey name=""NODE3"" key=""ReTrIeVe Me3"" />";
            xmlString += @"<machineKey name=""NODE4"" key=""ReTrIeVe Me4"" />";
            xmlString += @"</system.web>";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            XmlElement updatedNode = doc.SelectSingleNode("//configuration/system.web/machineKey") as XmlElement;
            Assert.NotNull(updatedNode);
            string key = objectUnderTest.RetrieveAttributeValueFromConfigFile(doc, "//configuration/system.web/machineKey", "", "", "key");
            Assert.That(key == "ReTrIeVe Me1");
        }

        /// <summary>
        /// The namespace-aware add helper takes a parent XPath, element name, pair list and two
        /// further strings used to set up the namespace. A null document yields -1.
        /// </summary>
        [Test]
        public void CannotAddElementInConfigWithSetNamespaceWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            Assert.That(objectUnderTest.AddElementInSetNamespaceConfig(null, "elementParent", "elementName", new ArrayList(), "namespace", "prefix") == -1);
        }

        /// <summary>
        /// An empty parent path is refused with -1 on an unloaded document.
        /// </summary>
        [Test]
        public void CannotAddElementInConfigWithSetNamespaceWhenNoParentElementIsProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.That(objectUnderTest.AddElementInSetNamespaceConfig(doc, "", "elementName", new ArrayList(), "namespace", "prefix") == -1);
        }

        /// <summary>
        /// An empty element name is also -1.
        /// </summary>
        [Test]
        public void CannotAddElementInConfigWithSetNamespaceWhenNoElementNameIsProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.That(objectUnderTest.AddElementInSetNamespaceConfig(doc, "elementParent", "", new ArrayList(), "namespace", "prefix") == -1);
        }

        /// <summary>
        /// The fifth argument is empty while every other value is set. The result is -1, so that
        /// string is required.
        /// </summary>
        [Test]
        public void CannotAddElementInConfigWithSetNamespaceWhenNoNamespaceIsProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.That(objectUnderTest.AddElementInSetNamespaceConfig(doc, "elementParent", "elementName", new ArrayList(), "", "prefix") == -1);
        }

        /// <summary>
        /// The pair list is valid and only the sixth argument is empty, which also gives -1. Both
        /// namespace strings must therefore be non-empty.
        /// </summary>
        [Test]
        public void CannotAddElementInConfigWithSetNamespaceWhenprefixIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            ArrayList attributeList = new ArrayList();
            attributeList.Add("test");
            attributeList.Add("value");
            Assert.That(objectUnderTest.AddElementInSetNamespaceConfig(doc, "elementParent", "elementName", attributeList, "namespace", "") == -1);
        }

        /// <summary>
        /// A one-item attribute list cannot form a name and value pair, so it yields -1 here as
        /// well.
        /// </summary>
        [Test]
        public void CannotAddElementInConfigWithSetNamespaceWhenAttributeListDoesNotConformToPairedStructure()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            ArrayList attributeList = new ArrayList();
            attributeList.Add("test");
            Assert.That(objectUnderTest.AddElementInSetNamespaceConfig(doc, "elementParent", "elementName", attributeList, "namespace", "prefix") == -1);
        }

        /// <summary>
        /// The nlog root declares a default namespace, and //prefix:missing matches nothing. Unlike
        /// AddElementToConfigFile, which returns 0 for an absent parent, this helper reports the
        /// failed lookup as -1.
        /// </summary>
        [Test]
        public void CannotAddElementInSetNamespaceconfigWhenElementParentIsMissing()
        {
            // A default namespace on nlog also applies to rules and logger. In XPath 1.0,
            // unprefixed names only match elements with no namespace, so these elements can be
            // reached only through a bound prefix.
            string xmlString = @"<nlog xmlns=""http://www.nlog-project.org/schemas/NLog.mono2.xsd"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">";
            xmlString += @"<rules>";
            xmlString += @"<logger name=""*"" minlevel=""Info"" writeTo=""console"" />";
            xmlString += @"</rules>";
            xmlString += @"</nlog>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            ArrayList attributeList = new ArrayList();
            attributeList.Add("test");
            attributeList.Add("test1");
            Assert.That(objectUnderTest.AddElementInSetNamespaceConfig(doc, "//prefix:missing", "filters", attributeList, "prefix", "http://www.nlog-project.org/schemas/NLog.mono2.xsd") == -1);
        }

        /// <summary>
        /// The parent path selects the one logger whose writeTo is console. A filters element
        /// holding test="test1" must then exist in the NLog namespace.
        /// </summary>
        [Test]
        public void CanAddElementWithAttributesInConfigWithSetNamespace()
        {
            string xmlString = @"<nlog xmlns=""http://www.nlog-project.org/schemas/NLog.mono2.xsd"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">";
            xmlString += @"<rules>";
            xmlString += @"<logger name=""*"" minlevel=""Info"" writeTo=""console"" />";
            xmlString += @"</rules>";
            xmlString += @"</nlog>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            ArrayList attributeList = new ArrayList();
            attributeList.Add("test");
            attributeList.Add("test1");
            // The parent XPath uses the prefix name prefix. Resolving it needs that prefix bound
            // to the NLog schema URI, which is why both strings are passed alongside the path.
            Assert.That(objectUnderTest.AddElementInSetNamespaceConfig(doc, "//prefix:logger[@writeTo='console']", "filters", attributeList, "prefix", "http://www.nlog-project.org/schemas/NLog.mono2.xsd") == 1);
            // The manager is built on the document's NameTable and binds prefix to the same URI.
            // Only the URI has to match the document; the prefix text is arbitrary.
            XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);
            manager.AddNamespace("prefix", "http://www.nlog-project.org/schemas/NLog.mono2.xsd");
            // This searches anywhere in the document, so it proves filters was created in the NLog
            // namespace, not that it sits under logger. A filters element created without a
            // namespace would not match prefix:filters, and newNode would be null.
            XmlNode newNode = doc.SelectSingleNode("//prefix:filters", manager);
            Assert.AreEqual(newNode.Attributes["test"].Value, "test1");

        }
        /// <summary>
        /// The comment removal helper takes an XPath to a comment node. A null document yields -1.
        /// </summary>
        [Test]
        public void CannotRemoveCommentFromWebConfigWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            Assert.That(objectUnderTest.RemoveCommentFromConfigFile(null, "test") == -1);
        }

        /// <summary>
        /// An empty path on an unloaded document is also -1.
        /// </summary>
        [Test]
        public void CannotRemoveCommentFromWebConfigWhenNoCommentIsProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.That(objectUnderTest.RemoveCommentFromConfigFile(doc, "") == -1);
        }


        /// <summary>
        /// system.web contains no comment, and the call returns 0 for the unmatched path. The
        /// expected code does not depend on the precondition lookup above it.
        /// </summary>
        [Test]
        public void CannotRemoveCommentFromWebConfigWhenNotFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"</system.web>";

            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            // The comment() node test with [1] selects the first comment child of system.web; the
            // fixture has none.
            XmlElement updatedNode = doc.SelectSingleNode("/configuration/system.web/comment()[1]") as XmlElement;
            Assert.Null(updatedNode);
            Assert.That(objectUnderTest.RemoveCommentFromConfigFile(doc, "/configuration/system.web/comment()[1]") == 0);
        }

        /// <summary>
        /// system.web holds one comment whose text is Test. The predicate matches comments whose
        /// string value equals Test exactly; after a return of 1, that query finds nothing.
        /// </summary>
        [Test]
        public void CanRemoveCommentFromWebConfigWhenNotFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            xmlString += @"<!--Test-->";
            xmlString += @"</system.web>";

            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            // The XmlNodeList indexer returns null when the index is out of range. Taking [0] of
            // an empty result therefore gives null, which is what the check after removal relies
            // on.
            XmlNode updatedNode = doc.SelectNodes("/configuration/system.web/comment()[ .='Test']")[0];
            Assert.NotNull(updatedNode);
            Assert.That(objectUnderTest.RemoveCommentFromConfigFile(doc, "/configuration/system.web/comment()[ .='Test']") == 1);
            updatedNode = doc.SelectNodes("/configuration/system.web/comment()[ .='Test']")[0];
            Assert.Null(updatedNode);
        }


        /// <summary>
        /// The wrapping helper takes a new parent element name, a pair list and an XPath to an
        /// existing node. A null document yields -1.
        /// </summary>
        [Test]
        public void CannotAddParentToExistingNodeInConfigFileWhenDocumentIsNull()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            Assert.That(objectUnderTest.AddParentToExistingNodeInConfigFile(null, "parent", new ArrayList(), "existingnode") == -1);
        }

        /// <summary>
        /// An empty parent name is refused with -1.
        /// </summary>
        [Test]
        public void CannotAddParentToExistingNodeInConfigFileWhenNoParentElementProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.That(objectUnderTest.AddParentToExistingNodeInConfigFile(doc, "", new ArrayList(), "existingnode") == -1);
        }

        /// <summary>
        /// An empty existing-node path is refused with -1 on an unloaded document.
        /// </summary>
        [Test]
        public void CannotAddParentToExistingNodeInConfigFileWhenExistingNodeeNotProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.That(objectUnderTest.AddParentToExistingNodeInConfigFile(doc, "parent", new ArrayList(), "") == -1);
        }

        [Test]
        public void CannotAddParentToExistingNodeInConfigFileWhenExistingNodeNotProvided()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            Assert.That(objectUnderTest.AddParentToExistingNodeInConfigFile(doc, "parent", new ArrayList(), "") == -1);
        }

        /// <summary>
        /// A one-item pair list is -1 here too, the same odd-count rule as the other
        /// attribute-taking helpers.
        /// </summary>
        [Test]
        public void CannotAddParentToExistingNodeInConfigWhenAttributeListInvalid()
        {
            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            ArrayList attributeList = new ArrayList();
            attributeList.Add("test");
            Assert.That(objectUnderTest.AddParentToExistingNodeInConfigFile(doc, "parent", attributeList, "existingElement") == -1);
        }

        /// <summary>
        /// system.web does not exist in this fixture. Unlike the add helper, which gives 0 when its
        /// parent is missing, this helper reports an unmatched existing node as -1.
        /// </summary>
        [Test]
        public void CannotAddParentToExistingNodeInConfigWhenParentExistingElementNotFound()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<section test=""value"" />";
            xmlString += @"<section />";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            ArrayList attributeList = new ArrayList();
            attributeList.Add("test");
            attributeList.Add("test1");
            Assert.That(objectUnderTest.AddParentToExistingNodeInConfigFile(doc, "parent", attributeList, "//configuration/system.web") == -1);
        }

        /// <summary>
        /// The path //configuration/section matches two section elements. After the call, a parent
        /// element sits directly under configuration with a section as its first child. The test
        /// does not check whether the second section was wrapped too.
        /// </summary>
        [Test]
        public void CanAddParentToExistingNodeInConfigWhenExistingNodeIsFirstChild()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<section test=""value"" />";
            xmlString += @"<section />";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            ArrayList attributeList = new ArrayList();
            attributeList.Add("test");
            attributeList.Add("test1");
            // The new element name parent is given without a path; the check below finds it as a
            // direct child of configuration.
            Assert.That(objectUnderTest.AddParentToExistingNodeInConfigFile(doc, "parent", attributeList, "//configuration/section") == 1);
            XmlNode target = doc.SelectSingleNode("//configuration/parent");
            Assert.NotNull(target);
            Assert.True(target.FirstChild.Name == "section");
        }

        /// <summary>
        /// testapp comes before the first section, so the existing node is not configuration's
        /// first child. The assertions only require parent under configuration with a section first
        /// inside it; they do not check where parent sits among its siblings.
        /// </summary>
        [Test]
        public void CanAddParentToExistingNodeInConfigWhenExistingNodeIsNotFirstChild()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<testapp  />";
            xmlString += @"<section test=""value"" />";
            xmlString += @"<section />";
            xmlString += @"</configuration>";

            PortalConfig objectUnderTest = new PortalConfig();
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xmlString));
            ArrayList attributeList = new ArrayList();
            attributeList.Add("test");
            attributeList.Add("test1");
            // The arguments are identical to the first-child case, so only the extra testapp
            // sibling differs. Any difference in outcome would come from the node's position.
            Assert.That(objectUnderTest.AddParentToExistingNodeInConfigFile(doc, "parent", attributeList, "//configuration/section") == 1);
            XmlNode target = doc.SelectSingleNode("//configuration/parent");
            Assert.NotNull(target);
            Assert.True(target.FirstChild.Name == "section");
        }
    }
}
