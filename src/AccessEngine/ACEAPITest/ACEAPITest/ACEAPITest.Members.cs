/*
 * Helpers shared by the API tests. The constructor reads the login from environment variables into
 * unmanaged UTF-16 buffers, and Login turns them back into strings for AccessEngine. The record
 * helpers create and log in their own engine through CreateAndLoginAccessEngine and use
 * SessionGuid as an id or name for their records. The Run methods check the lockout id lookups of
 * persons and visitors for an id that no record has. A second partial class sends two requests
 * through the native interface.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.TestTools.UnitTesting;

public partial class ACEAPITest {
    // the login comes from the test settings, ACEAPITest.runsettings
    public unsafe ACEAPITest() {
        _userName = Setting("ACE_USERNAME");
        _password = Setting("ACE_PASSWORD");
        _serverName = Setting("ACE_SERVERNAME");
    }
    private static unsafe char* Setting(string name) {
        // Copies the environment variable into unmanaged memory as UTF-16 so that it can be kept
        // in a char* field.
        return (char*)Marshal.StringToHGlobalUni(System.Environment.GetEnvironmentVariable(name));
    }
    public unsafe char* MakeGuid() {
        // The "B" format gives 32 hex digits with four hyphens inside braces, 38 characters in
        // all, upper-cased with the invariant culture.
        return (char*)Marshal.StringToHGlobalUni(System.Guid.NewGuid().ToString("B").ToUpperInvariant());
    }
    // logs in as the test user; a null password or server name is the one of the test settings
    protected unsafe API_RETURN_CODES_CS Login(AccessEngine engine, string password, string serverName) {
        // ?? uses the settings value only when the argument is null, so an empty string is passed
        // on as given.
        return engine.Login(new string(_userName), password ?? new string(_password), serverName ?? new string(_serverName));
    }
    public void SetLastName(ACEPersons person) {
        // The test name makes the last name different for each test.
        person.LASTNAME = "API managed " + testContextInstance.TestName;
    }
    protected unsafe void Compare(Persons* person1, Persons* person2, bool bCompareIds) {
        if (bCompareIds) {
            string id1 = new string(Module1.GetStringBuffer((AceString*)person1));
            string id2 = new string(Module1.GetStringBuffer((AceString*)person2));
            // Ordinal comparison requires both strings to match exactly, case included.
            Assert.IsTrue(string.CompareOrdinal(id1, id2) == 0);
        }
        string lastName1 = new string(Module1.GetStringBuffer((AceString*)((byte*)person1 + 4)));
        string lastName2 = new string(Module1.GetStringBuffer((AceString*)((byte*)person2 + 4)));
        Assert.IsTrue(string.CompareOrdinal(lastName1, lastName2) == 0);
        Compare((DateC*)((byte*)person1 + 8), (DateC*)((byte*)person2 + 8));
    }
    // adds n authorizations, finds all of them and deletes them
    public unsafe void AddNAuthorizations(int n) {
        AccessEngine engine = CreateAndLoginAccessEngine();
        // All n records share one name built from the session guid, so the COUNT query finds
        // exactly the records of this call.
        string name = "API authorization " + new string(SessionGuid);
        List<ACEAuthorizations> authorizations = new List<ACEAuthorizations>();
        for (int i = 0; i < n; i++) {
            ACEAuthorizations authorization = new ACEAuthorizations(engine);
            authorization.NAME = name;
            FailIfNecessary(authorization.Add());
            authorizations.Add(authorization);
        }
        using (ACEQuery query = new ACEQuery(engine)) {
            ACEColumnValue value = new ACEColumnValue();
            FailIfNecessary(query.Select("COUNT(AUTHID) AS AUTHCOUNT", "AUTHORIZATIONS", "NAME = '" + name + "'"));
            Assert.IsTrue(query.FetchNextRow());
            FailIfNecessary(query.GetRowData("AUTHCOUNT", value));
            // The count comes back as text, so n is compared as a string; for n = 3 the expected
            // value is "3".
            Assert.AreEqual(n.ToString(), value.value);
        }
        foreach (ACEAuthorizations authorization in authorizations) {
            // Each authorization is deleted first and then disposed, which clears its cached
            // fields.
            FailIfNecessary(authorization.Delete());
            authorization.Dispose();
        }
    }
    public void RunPersonsGetAllLockoutIds() {
        RunGetAllLockoutIds(new ACEPersons(CreateAndLoginAccessEngine()));
    }
    public void RunPersonsGetAllLockoutIdsCount() {
        RunGetAllLockoutIdsCount(new ACEPersons(CreateAndLoginAccessEngine()));
    }
    public void RunVisitorsGetAllLockoutIds() {
        RunGetAllLockoutIds(new ACEVisitors(CreateAndLoginAccessEngine()));
    }
    public void RunVisitorsGetAllLockoutIdsCount() {
        RunGetAllLockoutIdsCount(new ACEVisitors(CreateAndLoginAccessEngine()));
    }
    // an id that does not exist answers DBADDRESS_ERROR and no ids
    private unsafe void RunGetAllLockoutIds(ACEPersons record) {
        List<string> ids = new List<string>();
        // No record has the session guid as its id, so the Get inside GetAllLockoutIds fails
        // before the LOCKOUTS query runs and the list stays empty.
        Assert.AreEqual(API_RETURN_CODES_CS.DBADDRESS_ERROR, record.GetAllLockoutIds(new string(SessionGuid), ids));
        Assert.AreEqual(0, ids.Count);
    }
    private unsafe void RunGetAllLockoutIdsCount(ACEPersons record) {
        int count;
        Assert.AreEqual(API_RETURN_CODES_CS.DBADDRESS_ERROR, record.GetAllLockoutIdsCount(new string(SessionGuid), out count));
        // GetAllLockoutIdsCount sets the count from the list even when the lookup fails, so it is
        // 0 here.
        Assert.AreEqual(0, count);
    }
}

namespace APIConsole {
    public partial class APICommandsTest {
        // a request to grant access at the device with the number iDeviceNo
        public unsafe API_RETURN_CODES RequestGrantAccessWithParameter(int iDeviceNo) {
            return Module1.RequestGrantAccess(ACEInterface, iDeviceNo);
        }
        public unsafe void _APICommandsTest_RequestSwitchMAC() {
            FailIfNecessary(Module1.RequestSwitchMAC(ACEInterface));
        }
    }
}
