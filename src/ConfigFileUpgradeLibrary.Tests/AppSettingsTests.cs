/*
 * NUnit tests for the AppSettings class, which edits the `<add key=... value=...>` entries under
 * `configuration/appSettings` in an XmlDocument. The tests cover four things: queuing (flag, key,
 * value) updates in FutureUpdates, applying single add, rename-key and delete edits directly to a
 * document, replaying the queued list onto a document, and reading a value back by key. Each test
 * builds its own document from a concatenated string through a StringReader and uses a fresh
 * AppSettings, so no state carries between tests. The asserted return codes follow one pattern: -1
 * for a null flag, key or value argument, 0 for a null document or a missing setting, and 1 for an
 * applied edit.
 */
using System;
using System.IO;
using System.Xml;
using NUnit.Framework;



namespace ConfigFileUpgradeLibrary.Tests
{
    /// <summary>
    /// Fixture with no setup or teardown methods; every test creates its own AppSettings and
    /// XmlDocument, so the tests can run in any order.
    /// </summary>
    [TestFixture()]
    class AppSettingsTests
    {
        #region Add tests to future updates list
        /// <summary>
        /// Queues three updates and then looks each one up by key, checking that flag, key and
        /// value are stored exactly as passed in.
        /// </summary>
        [Test()]
        public void CanAddFilesToFutureUpdatesList()
        {
            // The expected keys get their own variables because Testkey is reassigned before each
            // AddUpdatesToUpdateList call, and the lookups run only after all three adds.
            string Testkey1 = "FlorenceSite";
            string Testkey2 = "LoginSite";
            string Testkey3 = "Help.Base.Url";

            AppSettings AppSettingsClassObj = new AppSettings();

            string TestFlag = "AppSetting";
            string Testkey = "FlorenceSite";
            string TestValue = "http://buildhost.example/BackupConsole/Pages/Main/LoginAuthenticate.aspx";
            // The return value is not checked here; this test only looks at what ends up in
            // FutureUpdates.
            AppSettingsClassObj.AddUpdatesToUpdateList(TestFlag, Testkey, TestValue);

            TestFlag = "AppSetting";
            Testkey = "LoginSite";
            TestValue = "http://buildhost.example/Login/";
            AppSettingsClassObj.AddUpdatesToUpdateList(TestFlag, Testkey, TestValue);

            TestFlag = "AppSetting";
            Testkey = "Help.Base.Url";
            TestValue = "http://buildhost.example/Login/Documentation/";
            AppSettingsClassObj.AddUpdatesToUpdateList(TestFlag, Testkey, TestValue);

            // List.Find with an anonymous delegate returns the first entry whose key matches. The
            // three keys are distinct, so each lookup can only hit the entry queued for it.
            Update Update = AppSettingsClassObj.FutureUpdates.Find(
                delegate(Update Current)
                {
                    return (Current.key == Testkey1);
                }
                );
            Assert.That(Update.flag == "AppSetting");
            Assert.That(Update.key == "FlorenceSite");
            Assert.That(Update.value == "http://buildhost.example/BackupConsole/Pages/Main/LoginAuthenticate.aspx");

            // Same lookup for the second queued key; the asserts confirm the second call did not
            // overwrite the first entry.
            Update = AppSettingsClassObj.FutureUpdates.Find(
                delegate(Update Current)
                {
                    return (Current.key == Testkey2);
                }
                );
            Assert.That(Update.flag == "AppSetting");
            Assert.That(Update.key == "LoginSite");
            Assert.That(Update.value == "http://buildhost.example/Login/");

            // Third lookup; the dots in this key are compared as plain string characters by ==,
            // with no special meaning.
            Update = AppSettingsClassObj.FutureUpdates.Find(
                delegate(Update Current)
                {
                    return (Current.key == Testkey3);
                }
                );
            Assert.That(Update.flag == "AppSetting");
            Assert.That(Update.key == "Help.Base.Url");
            Assert.That(Update.value == "http://buildhost.example/Login/Documentation/");
        }
        /// <summary>
        /// A null flag alone is enough for AddUpdatesToUpdateList to refuse the entry and return
        /// -1.
        /// </summary>
        [Test()]
        public void CannotAddFilesToFutureUpdatesArrayWhenTheFirstEntryIsNull()
        {
            AppSettings AppSettingsClassObj = new AppSettings();

            string TestFlag = null;
            string Testkey = "FlorenceSite";
            string TestValue = "http://buildhost.example/BackupConsole/Pages/Main/LoginAuthenticate.aspx";

            // Only the -1 return code is asserted; the contents of FutureUpdates are not inspected
            // after a rejected add.
            int Result = AppSettingsClassObj.AddUpdatesToUpdateList(TestFlag, Testkey, TestValue);
            Assert.That(Result == -1);
        }

        /// <summary>
        /// A null key with a non-null flag and value must also return -1.
        /// </summary>
        [Test()]
        public void CannotAddFilesToFutureUpdatesArrayWhenTheSecondEntryIsNull()
        {
            AppSettings AppSettingsClassObj = new AppSettings();

            string TestFlag = "AddAppSettings";
            string Testkey = null;
            string TestValue = "http://buildhost.example/BackupConsole/Pages/Main/LoginAuthenticate.aspx";

            int Result = AppSettingsClassObj.AddUpdatesToUpdateList(TestFlag, Testkey, TestValue);
            Assert.That(Result == -1);
        }

        /// <summary>
        /// Both flag and key null; the expected result is the same -1 as for either one alone.
        /// </summary>
        [Test()]
        public void CannotAddFilesToFutureUpdatesArrayWhenFirstAndSecondEntriesAreNull()
        {
            AppSettings AppSettingsClassObj = new AppSettings();

            string TestFlag = null;
            string Testkey = null;
            string TestValue = "http://buildhost.example/BackupConsole/Pages/Main/LoginAuthenticate.aspx";

            int Result = AppSettingsClassObj.AddUpdatesToUpdateList(TestFlag, Testkey, TestValue);
            Assert.That(Result == -1);
        }

        /// <summary>
        /// A null value is rejected too, so the add method treats all three arguments as required.
        /// An empty string is a different case: the multi-update test below queues one
        /// successfully.
        /// </summary>
        [Test()]
        public void CannotAddFilesToFutureUpdatesArrayWhenThirdEntryIsNull()
        {
            AppSettings AppSettingsClassObj = new AppSettings();

            string TestFlag = "AppSetting";
            string Testkey = "FlorenceSite";
            string TestValue = null;

            int Result = AppSettingsClassObj.AddUpdatesToUpdateList(TestFlag, Testkey, TestValue);
            Assert.That(Result == -1);
        }

        /// <summary>
        /// All three arguments null still gives -1, not an exception.
        /// </summary>
        [Test()]
        public void CannotAddFilesToFutureUpdatesArrayWhenAllEntriesAreNull()
        {
            AppSettings AppSettingsClassObj = new AppSettings();

            string TestFlag = null;
            string Testkey = null;
            string TestValue = null;

            int Result = AppSettingsClassObj.AddUpdatesToUpdateList(TestFlag, Testkey, TestValue);
            Assert.That(Result == -1);
        }
        #endregion

        #region Change config file tests
        #region Add/modify keyname in config file
        /// <summary>
        /// ApplyAddAppSettings returns 0 for a null document, which is distinct from the -1 it
        /// gives for a null key below.
        /// </summary>
        [Test()]
        public void CannotApplyAddAppSettingsWithANullXmlDocument()
        {
            AppSettings AppSettingsClassObj = new AppSettings();

            int Result = AppSettingsClassObj.ApplyAddAppSettings(null, "KEYNAME", "VALUE");
            Assert.That(Result == 0);
        }
        /// <summary>
        /// The document is valid and already holds KEYNAME, yet a null key name must give -1 before
        /// any lookup is attempted.
        /// </summary>
        [Test()]
        public void CannotApplyAddAppSettingsWhenKeyNameInputIsNull()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "<add key=\"KEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            int Result = AppSettingsClassObj.ApplyAddAppSettings(CurrentXmlDoc, null, "VALUE");
            Assert.That(Result == -1);
        }
        /// <summary>
        /// A null value is allowed when adding or overwriting: the existing KEYNAME entry ends with
        /// an empty value and the call reports 1.
        /// </summary>
        [Test()]
        public void CanApplyAddAppSettingsWhenValueInputIsNullAndRequestedAppSettingExists()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "<add key=\"KEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            int Result = AppSettingsClassObj.ApplyAddAppSettings(CurrentXmlDoc, "KEYNAME", null);
            Assert.That(Result == 1);

            // The XPath picks the add element under appSettings whose key attribute equals
            // KEYNAME. The `as XmlElement` cast gives access to GetAttribute, and yields null if
            // nothing matched.
            XmlElement Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"KEYNAME\"]") as XmlElement;
            // XmlElement.GetAttribute returns an empty string when the attribute is missing, so
            // this passes whether the value attribute was written as "" or left off.
            Assert.That(Node.GetAttribute("value"), Is.EqualTo(""));
        }
        /// <summary>
        /// With an empty appSettings section and a null value, a new add element must still be
        /// created and 1 returned.
        /// </summary>
        [Test()]
        public void CanApplyAddAppSettingsWhenValueInputIsNullAndRequestedAppSettingDoesntExists()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            int Result = AppSettingsClassObj.ApplyAddAppSettings(CurrentXmlDoc, "KEYNAME", null);
            Assert.That(Result == 1);

            // If no element had been created, Node would be null and GetAttribute would throw,
            // failing the test rather than the assertion.
            XmlElement Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"KEYNAME\"]") as XmlElement;
            Assert.That(Node.GetAttribute("value"), Is.EqualTo(""));
        }
        /// <summary>
        /// Adding a key that is not present creates a new add element carrying the given value.
        /// </summary>
        [Test()]
        public void CanApplyAddAppSettingsWhenRequestedAppSettingDoesntExist()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            int Result = AppSettingsClassObj.ApplyAddAppSettings(CurrentXmlDoc, "KEYNAME", "VALUE");
            Assert.That(Result == 1);

            XmlElement Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"KEYNAME\"]") as XmlElement;
            Assert.That(Node.GetAttribute("value"), Is.EqualTo("VALUE"));
        }
        /// <summary>
        /// Adding a key that already exists replaces its old value instead of creating a second
        /// element, and still returns 1.
        /// </summary>
        [Test()]
        public void CanApplyAddAppSettingsWhenRequestedAppSettingExists()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "<add key=\"KEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            int Result = AppSettingsClassObj.ApplyAddAppSettings(CurrentXmlDoc, "KEYNAME", "VALUE");
            Assert.That(Result == 1);

            // Only the first matching element is selected here, so this check alone would not
            // catch a duplicate add element left beside the original.
            XmlElement Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"KEYNAME\"]") as XmlElement;
            Assert.That(Node.GetAttribute("value"), Is.EqualTo("VALUE"));
        }
        #endregion

        #region Modify key value in AppSetting
        /// <summary>
        /// ApplyModifyKeyAppSettings follows the same convention as the add method: a null document
        /// returns 0.
        /// </summary>
        [Test()]
        public void CannotApplyModifyKeyAppSettingsWithANullXmlDocument()
        {
            AppSettings AppSettingsClassObj = new AppSettings();

            int Result = AppSettingsClassObj.ApplyModifyKeyAppSettings(null, "KEYNAME", "VALUE");
            Assert.That(Result == 0);
        }
        /// <summary>
        /// A null key name to look up returns -1.
        /// </summary>
        [Test()]
        public void CannotApplyModifyKeyAppSettingsWithNullKeyValue()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "<add key=\"KEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            int Result = AppSettingsClassObj.ApplyModifyKeyAppSettings(CurrentXmlDoc, null, "VALUE");
            Assert.That(Result == -1);
        }
        /// <summary>
        /// A key that is absent from appSettings returns 0 rather than -1: a missing setting is
        /// reported differently from bad input.
        /// </summary>
        [Test()]
        public void CannotApplyModifyKeyAppSettingsWhenTheAppSettingDoesntExist()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "<add key=\"KEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            int Result = AppSettingsClassObj.ApplyModifyKeyAppSettings(CurrentXmlDoc, "NOTFOUNDKEY", "VALUE");
            Assert.That(Result == 0);
        }
        /// <summary>
        /// Modify-key renames the key attribute: the third argument becomes the new key name, and
        /// the value attribute is left as it was.
        /// </summary>
        [Test()]
        public void CanApplyModifyKeyAppSettingWhenRequestedAppSettingExists()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "<add key=\"KEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            int Result = AppSettingsClassObj.ApplyModifyKeyAppSettings(CurrentXmlDoc, "KEYNAME", "VALUE");
            Assert.That(Result == 1);
            // Worked example: key KEYNAME, new name VALUE. Afterwards the element is found by
            // @key="VALUE", and its value is still the original WebHelp URL.
            XmlElement Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"VALUE\"]") as XmlElement;
            Assert.That(Node.GetAttribute("value"), Is.EqualTo("http://localhost/BackupConsoleHelp/WebHelp/"));
        }
        /// <summary>
        /// A null new key name is accepted and returns 1 instead of being rejected.
        /// </summary>
        [Test()]
        public void CanApplyModifyKeyAppSettingWhenInputValueIsNull()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "<add key=\"KEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            int Result = AppSettingsClassObj.ApplyModifyKeyAppSettings(CurrentXmlDoc, "KEYNAME", null);
            Assert.That(Result == 1);
            // The null rename leaves the element with an empty key attribute, so it is found by
            // @key="" with its value unchanged.
            XmlElement Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"\"]") as XmlElement;
            Assert.That(Node.GetAttribute("value"), Is.EqualTo("http://localhost/BackupConsoleHelp/WebHelp/"));
        }

        /// <summary>
        /// ApplyDeleteKeyAppSetting returns 0 for a null document.
        /// </summary>
        [Test()]
        public void CannotApplyDeleteKeyAppSettingWhenTheXmlDocumentIsNull()
        {
            AppSettings AppSettingsClassObj = new AppSettings();

            int Result = AppSettingsClassObj.ApplyDeleteKeyAppSetting(null, "KEYVALUE");
            Assert.That(Result == 0);
        }
        /// <summary>
        /// A null key name to delete returns -1.
        /// </summary>
        [Test()]
        public void CannotApplyDeleteKeyAppSettingsWhenKeyNameIsNull()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "<add key=\"KEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            int Result = AppSettingsClassObj.ApplyDeleteKeyAppSetting(CurrentXmlDoc, null);
            Assert.That(Result == -1);
        }
        /// <summary>
        /// Deleting a key that is not present returns 0 and leaves the existing KEYNAME entry in
        /// place (not asserted).
        /// </summary>
        [Test()]
        public void CannotApplyDeleteKeyAppSettingsWhenSettingDoesntExist()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "<add key=\"KEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            int Result = AppSettingsClassObj.ApplyDeleteKeyAppSetting(CurrentXmlDoc, "NOTFOUNDKEY");
            Assert.That(Result == 0);
        }
        /// <summary>
        /// An appSettings section with no add children also gives 0 for a delete.
        /// </summary>
        [Test()]
        public void CannotDeleteKeyAppSettingWhenNoAppSettingsExist()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            int Result = AppSettingsClassObj.ApplyDeleteKeyAppSetting(CurrentXmlDoc, "KEYNAME");
            Assert.That(Result == 0);
        }
        /// <summary>
        /// Here the document has no appSettings element at all; the delete must still return 0
        /// rather than throw.
        /// </summary>
        [Test()]
        public void CannotDeleteKeyAppSettingsWhenKeyAppSettingElementDoesntExist()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            int Result = AppSettingsClassObj.ApplyDeleteKeyAppSetting(CurrentXmlDoc, "KEYNAME");
            Assert.That(Result == 0);
        }
        /// <summary>
        /// The return code is not asserted here; the test only checks that the element has been
        /// removed from the document.
        /// </summary>
        [Test()]
        public void CanDeleteKeyAppSettingsWhenAppSettingDoesExist()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "<add key=\"KEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            AppSettingsClassObj.ApplyDeleteKeyAppSetting(CurrentXmlDoc, "KEYNAME");

            // After removal the XPath matches nothing, so the `as` cast yields null.
            XmlElement Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"KEYNAME\"]") as XmlElement;
            Assert.That(Node == null);
        }
        /// <summary>
        /// With three add elements, only the one whose key matches is removed, and the other two
        /// keep their values.
        /// </summary>
        [Test()]
        public void CanDeleteKeyAppSettingWhenManyAppSettingsExists()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "<add key=\"KEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "<add key=\"WRONGKEYNAME1\" value=\"WRONGVALUE1\"/>";
            TestXMLString += "<add key=\"WRONGKEYNAME2\" value=\"WRONGVALUE2\"/>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();
            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            AppSettingsClassObj.ApplyDeleteKeyAppSetting(CurrentXmlDoc, "KEYNAME");

            XmlElement Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"KEYNAME\"]") as XmlElement;
            Assert.That(Node == null);

            // The surviving siblings are looked up by their own keys to prove they were neither
            // removed nor altered.
            Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"WRONGKEYNAME1\"]") as XmlElement;
            Assert.That(Node.GetAttribute("value"), Is.EqualTo("WRONGVALUE1"));

            Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"WRONGKEYNAME2\"]") as XmlElement;
            Assert.That(Node.GetAttribute("value"), Is.EqualTo("WRONGVALUE2"));
        }
        #endregion
        #endregion

        #region Apply updates for appsetting values in future update list tests
        /// <summary>
        /// The batch apply method returns 0 for a null document, matching the single-edit methods.
        /// </summary>
        [Test()]
        public void CannotApplyFunctionCallsToANullXmlDocument()
        {
            AppSettings AppSettingsClassObj = new AppSettings();

            int Result = AppSettingsClassObj.FunctionCallsForApplyingUpdatesInFutureUpdatesList(null);
            Assert.That(Result == 0);
        }
        #region Apply Single updates for appsetting values
        /// <summary>
        /// The flag "AddAppSetting" is the one that leads the batch apply to add the setting to the
        /// document.
        /// </summary>
        [Test()]
        public void CanApplyAddAppSettingsUpdatesInFutureUpdatesList()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();

            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            string TestFlag = "AddAppSetting";
            string ApplyUpdateTestKey = "FlorenceSite";
            string ApplyUpdateTestValue = "http://buildhost.example/BackupConsole/Pages/Main/LoginAuthenticate.aspx";

            // Queuing alone must not touch the document; the XML changes only when the list is
            // applied below.
            AppSettingsClassObj.AddUpdatesToUpdateList(TestFlag, ApplyUpdateTestKey, ApplyUpdateTestValue);
            Update AppSettingsFoundUpdate = AppSettingsClassObj.FutureUpdates.Find(
                delegate(Update Current)
                {
                    return (Current.key == "FlorenceSite");
                }
                );

            //Check that that the updates list is correct
            Assert.That(AppSettingsFoundUpdate.flag == "AddAppSetting");
            Assert.That(AppSettingsFoundUpdate.key == "FlorenceSite");
            Assert.That(AppSettingsFoundUpdate.value == "http://buildhost.example/BackupConsole/Pages/Main/LoginAuthenticate.aspx");

            // The result code is not asserted; the outcome is checked through the document
            // instead.
            int Result = AppSettingsClassObj.FunctionCallsForApplyingUpdatesInFutureUpdatesList(CurrentXmlDoc);

            // The new add element must exist with the queued value, which shows the flag was
            // routed to the add path.
            XmlElement Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"FlorenceSite\"]") as XmlElement;
            Assert.That(Node.GetAttribute("value"), Is.EqualTo("http://buildhost.example/BackupConsole/Pages/Main/LoginAuthenticate.aspx"));
        }
        /// <summary>
        /// With the "ModifyKeyAppSetting" flag, the queued value field carries the new key name,
        /// which mirrors how ApplyModifyKeyAppSettings uses its third argument.
        /// </summary>
        [Test()]
        public void CanApplyModifyKeyAppSettingsUpdatesInFutureUpdatesList()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "<add key=\"KEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();

            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            string TestFlag = "ModifyKeyAppSetting";
            string ApplyUpdateTestKey = "KEYNAME";
            string ApplyUpdateTestValue = "NEWKEYNAME";

            AppSettingsClassObj.AddUpdatesToUpdateList(TestFlag, ApplyUpdateTestKey, ApplyUpdateTestValue);
            Update AppSettingsFoundUpdate = AppSettingsClassObj.FutureUpdates.Find(
                delegate(Update Current)
                {
                    return (Current.key == "KEYNAME");
                }
                );

            //Check that that the updates list is correct
            Assert.That(AppSettingsFoundUpdate.flag == "ModifyKeyAppSetting");
            Assert.That(AppSettingsFoundUpdate.key == "KEYNAME");
            Assert.That(AppSettingsFoundUpdate.value == "NEWKEYNAME");

            int Result = AppSettingsClassObj.FunctionCallsForApplyingUpdatesInFutureUpdatesList(CurrentXmlDoc);

            // Worked example: KEYNAME is renamed to NEWKEYNAME. Looking up NEWKEYNAME returns the
            // original WebHelp URL.
            XmlElement Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"NEWKEYNAME\"]") as XmlElement;
            Assert.That(Node.GetAttribute("value"), Is.EqualTo("http://localhost/BackupConsoleHelp/WebHelp/"));
        }
        /// <summary>
        /// For "DeleteAppSetting" the queued value is set to NEWKEYNAME, but the test only checks
        /// that the KEYNAME element is gone.
        /// </summary>
        [Test()]
        public void CanApplyDeleteAppSettingsUpdatesInFutureUpdatesList()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";
            TestXMLString += "<appSettings>";
            TestXMLString += "<add key=\"KEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();

            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            string TestFlag = "DeleteAppSetting";
            string ApplyUpdateTestKey = "KEYNAME";
            string ApplyUpdateTestValue = "NEWKEYNAME";

            AppSettingsClassObj.AddUpdatesToUpdateList(TestFlag, ApplyUpdateTestKey, ApplyUpdateTestValue);
            Update AppSettingsFoundUpdate = AppSettingsClassObj.FutureUpdates.Find(
                delegate(Update Current)
                {
                    return (Current.key == "KEYNAME");
                }
                );

            //Check that that the updates list is correct
            Assert.That(AppSettingsFoundUpdate.flag == "DeleteAppSetting");
            Assert.That(AppSettingsFoundUpdate.key == "KEYNAME");
            Assert.That(AppSettingsFoundUpdate.value == "NEWKEYNAME");

            int Result = AppSettingsClassObj.FunctionCallsForApplyingUpdatesInFutureUpdatesList(CurrentXmlDoc);

            // Deletion is confirmed by the XPath finding no element for KEYNAME.
            XmlElement Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"KEYNAME\"]") as XmlElement;
            Assert.That(Node == null);
        }
        #endregion
        #region Apply multiple updates for appsetting values
        /// <summary>
        /// Three different flags are queued in one list and applied in a single call to the same
        /// document.
        /// </summary>
        [Test()]
        public void CanApplyDeleteModifyAndAddAppSettingsUpdatesInFutureUpdatesList()
        {
            string TestXMLString = "<?xml version=\"1.0\"?><configuration>";

            TestXMLString += "<appSettings>";
            // MODKEYNAME and DELKEYNAME share the same value, so the final checks identify each
            // element by its key.
            TestXMLString += "<add key=\"MODKEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "<add key=\"DELKEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            TestXMLString += "</appSettings>";
            TestXMLString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();
            XmlDocument CurrentXmlDoc = new XmlDocument();

            CurrentXmlDoc.Load(new StringReader(TestXMLString));

            string TestFlag = "AddAppSetting";
            string ApplyUpdateTestKey = "FlorenceSite";
            string ApplyUpdateTestValue = "http://buildhost.example/BackupConsole/Pages/Main/LoginAuthenticate.aspx";

            AppSettingsClassObj.AddUpdatesToUpdateList(TestFlag, ApplyUpdateTestKey, ApplyUpdateTestValue);

            TestFlag = "ModifyKeyAppSetting";
            ApplyUpdateTestKey = "MODKEYNAME";
            ApplyUpdateTestValue = "MODNEWKEYNAME";

            AppSettingsClassObj.AddUpdatesToUpdateList(TestFlag, ApplyUpdateTestKey, ApplyUpdateTestValue);

            TestFlag = "DeleteAppSetting";
            ApplyUpdateTestKey = "DELKEYNAME";
            // An empty string value is accepted, unlike null, and is stored as given.
            ApplyUpdateTestValue = "";

            AppSettingsClassObj.AddUpdatesToUpdateList(TestFlag, ApplyUpdateTestKey, ApplyUpdateTestValue);

            // Each queued entry is checked by key before anything is applied, so a queuing fault
            // shows up before the document edits.
            Update AppSettingsFoundUpdate = AppSettingsClassObj.FutureUpdates.Find(
                delegate(Update Current)
                {
                    return (Current.key == "FlorenceSite");
                }
                );
            Assert.That(AppSettingsFoundUpdate.flag == "AddAppSetting");
            Assert.That(AppSettingsFoundUpdate.key == "FlorenceSite");
            Assert.That(AppSettingsFoundUpdate.value == "http://buildhost.example/BackupConsole/Pages/Main/LoginAuthenticate.aspx");

            AppSettingsFoundUpdate = AppSettingsClassObj.FutureUpdates.Find(
                delegate(Update Current)
                {
                    return (Current.key == "MODKEYNAME");
                }
                );
            Assert.That(AppSettingsFoundUpdate.flag == "ModifyKeyAppSetting");
            Assert.That(AppSettingsFoundUpdate.key == "MODKEYNAME");
            Assert.That(AppSettingsFoundUpdate.value == "MODNEWKEYNAME");

            AppSettingsFoundUpdate = AppSettingsClassObj.FutureUpdates.Find(
                delegate(Update Current)
                {
                    return (Current.key == "DELKEYNAME");
                }
                );
            Assert.That(AppSettingsFoundUpdate.flag == "DeleteAppSetting");
            Assert.That(AppSettingsFoundUpdate.key == "DELKEYNAME");
            Assert.That(AppSettingsFoundUpdate.value == "");

            // Applying the list should leave three results: FlorenceSite added, MODKEYNAME renamed
            // to MODNEWKEYNAME, and DELKEYNAME removed.
            int Result = AppSettingsClassObj.FunctionCallsForApplyingUpdatesInFutureUpdatesList(CurrentXmlDoc);

            XmlElement Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"FlorenceSite\"]") as XmlElement;
            Assert.That(Node.GetAttribute("value"), Is.EqualTo("http://buildhost.example/BackupConsole/Pages/Main/LoginAuthenticate.aspx"));

            // The renamed element keeps the WebHelp URL it had under MODKEYNAME.
            Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"MODNEWKEYNAME\"]") as XmlElement;
            Assert.That(Node.GetAttribute("value"), Is.EqualTo("http://localhost/BackupConsoleHelp/WebHelp/"));

            // A null Node shows the delete entry was applied even though its value was an empty
            // string.
            Node = CurrentXmlDoc.SelectSingleNode("//configuration/appSettings/add[@key=\"DELKEYNAME\"]") as XmlElement;
            Assert.That(Node == null);
        }
        #endregion
        #endregion

        #region Get app setting value by keyname
        /// <summary>
        /// GetAppSettingValueFromConfig returns String.Empty for a null document rather than
        /// throwing.
        /// </summary>
        [Test()]
        public void ReturnEmptyStringWhenGetAppSettingKeyValueWithNullFile()
        {
            AppSettings AppSettingsClassObj = new AppSettings();

            string AppSettingsClassObjReturnString = AppSettingsClassObj.GetAppSettingValueFromConfig(null, "key");
            Assert.That(AppSettingsClassObjReturnString == String.Empty);
        }
        /// <summary>
        /// A null key also yields String.Empty; the document here has no root element at all.
        /// </summary>
        [Test()]
        public void ReturnEmptyStringWhenGetAppSettingKeyValueWithNullKey()
        {
            AppSettings AppSettingsClassObj = new AppSettings();

            // A freshly constructed XmlDocument is empty, so any lookup on it has nothing to
            // match.
            XmlDocument NewFile = new XmlDocument();

            string StringFromFunction = AppSettingsClassObj.GetAppSettingValueFromConfig(NewFile, null);
            Assert.That(StringFromFunction == String.Empty);
        }
        /// <summary>
        /// A key present in appSettings returns its value attribute.
        /// </summary>
        [Test()]
        public void CanGetAppSettingKeyValueWhenKeyExists()
        {
            string Keyname = "KEY";
            string Value = "VALUE";
            string XmlValueString = "<?xml version=\"1.0\"?><configuration>";
            XmlValueString += "<appSettings>";
            // Keyname and Value are spliced into the XML string so that the assertion compares
            // against the same variables used to build the document.
            XmlValueString += "<add key=\"" + Keyname + "\" value=\"" + Value + "\"/>";
            XmlValueString += "</appSettings>";
            XmlValueString += "</configuration>";

            AppSettings AppSettingsClassObj = new AppSettings();

            XmlDocument NewFile = new XmlDocument();

            NewFile.Load(new StringReader(XmlValueString));

            //Check the result
            string StringFromFunction = AppSettingsClassObj.GetAppSettingValueFromConfig(NewFile, Keyname);
            Assert.That(StringFromFunction == Value);
        }
        /// <summary>
        /// A key absent from a non-empty appSettings section returns String.Empty, the same result
        /// as for null inputs.
        /// </summary>
        [Test()]
        public void ReturnEmptyStringWhenAppSettingDoesNotExist()
        {
            string Keyname = "KEY";

            //Get a valid xml document - with an app settings value inside
            string XmlValueString = "<?xml version=\"1.0\"?><configuration>";
            XmlValueString += "<appSettings>";
            // The only entry uses a different key (MODKEYNAME), so the lookup for KEY must miss
            // it.
            XmlValueString += "<add key=\"MODKEYNAME\" value=\"http://localhost/BackupConsoleHelp/WebHelp/\"/>";
            XmlValueString += "</appSettings>";
            XmlValueString += "</configuration>";
            AppSettings AppSettingsClassObj = new AppSettings();

            XmlDocument NewFile = new XmlDocument();

            NewFile.Load(new StringReader(XmlValueString));

            //Check the result
            string StringFromFunction = AppSettingsClassObj.GetAppSettingValueFromConfig(NewFile, Keyname);
            Assert.That(StringFromFunction == String.Empty);
        }
        #endregion
    }
}
