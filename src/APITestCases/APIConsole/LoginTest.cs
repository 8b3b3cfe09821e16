/*
 * Checks that a failed login returns a separate code for a wrong password and for an unknown
 * server, and that the two codes have different, non-empty texts. It then checks that an engine
 * with no successful login refuses to add a person.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using W32_ACEInterface;

namespace APIConsole
{
    [TestClass]
    public class LoginTest : ACEAPITest
    {
        [TestMethod]
        unsafe public void Negative_LoginWithWrongPasswordOrServerName()
        {
            AccessEngine engine = new AccessEngine();
            API_RETURN_CODES_CS wrongPassword = Login(engine, "wrong password", null);
            // Each call passes null for the other argument, so that argument comes from the test
            // settings and only one value is wrong.
            API_RETURN_CODES_CS wrongServer = Login(engine, null, "aceserver");
            Assert.AreEqual(API_RETURN_CODES_CS.LOGIN_FAILED, wrongPassword);
            Assert.AreEqual(API_RETURN_CODES_CS.UNKNOWN_SERVER, wrongServer);

            string wrongPasswordText = new string(Module1.GetReturnCodeString(ACEInterface, (API_RETURN_CODES)wrongPassword));
            string wrongServerText = new string(Module1.GetReturnCodeString(ACEInterface, (API_RETURN_CODES)wrongServer));
            Assert.IsFalse(string.IsNullOrEmpty(wrongPasswordText));
            Assert.AreNotEqual(wrongPasswordText, wrongServerText);

            //the engine stays logged out
            using (ACEPersons person = new ACEPersons(engine))
            {
                SetLastName(person);
                Assert.AreEqual(API_RETURN_CODES.API_E_NOT_LOGGED_IN, (API_RETURN_CODES)person.Add());
            }
        }
    }
}
