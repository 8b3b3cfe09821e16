/*
 * Holds per-test id strings for doors, groups, persons and cards on a test class built on
 * ACEAPITest; the TestInitialize method blanks those ids to empty strings before each test runs.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace APIMasterTest {
/// <summary>
/// Summary description for APIPegaSys
/// </summary>
///

[TestClass]
public class APIPegaSys : ACEAPITest
{
    string saDoorId, saGroupId;
    string gPersonId;
    string gCardId;
    string gSaCardId;
    string tempId;

    int iTest;

    [TestInitialize]
    public void ClearIds() {
        saDoorId = "";
        saGroupId = "";
        tempId = "";
        gPersonId = "";
        gCardId = "";
        gSaCardId = "";
    }

    private enum test {
        sacard,
        door,
        group,
        doorgroup,
        authperperson,
        groupsperauth
    };

}
}
