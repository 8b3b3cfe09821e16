/*
 * Negative-case MSTest tests built on ACEAPITest. Four of them just call their matching Run
 * helpers. One checks that a visitor rejects invalid person class ids with a DBADDRESS_ERROR.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using W32_ACEInterface;

namespace APIConsole
{
    [TestClass]
    public partial class NegativeTest : ACEAPITest
    {

        [TestMethod]
        public void Negative_PersonsGetAllLockoutIds()
        {
            RunPersonsGetAllLockoutIds();
        }

        [TestMethod]
        public void Negative_PersonsGetAllLockoutIdsCount()
        {
            RunPersonsGetAllLockoutIdsCount();
        }

        [TestMethod]
        public void Negative_VisitorsGetAllLockoutIdsCount()
        {
            RunVisitorsGetAllLockoutIdsCount();
        }

        [TestMethod]
        public void Negative_VisitorsGetAllLockoutIds()
        {
            RunVisitorsGetAllLockoutIds();
        }

        [TestMethod]
        public void Negative_SetManagedVisitorClassId()
        {
            using ACEVisitors vis = new ACEVisitors(CreateAndLoginAccessEngine());
            // This is the first of two invalid class ids. The second one is assigned at the bottom
            // of the loop.
            string wrongVisClassId = "FF0000E500000001";

            // The loop runs exactly twice, with i = 2 and then i = 1, so each of the two ids is
            // tried once.
            for (uint i = 2; i > 0; --i)
            {
                API_RETURN_CODES_CS api_last_error = vis.SetPersClassId(wrongVisClassId);
                // A failure is the expected result. A success means the invalid id was accepted.
                if (API_RETURN_CODES_CS.API_SUCCESS != api_last_error)
                {
                    // Any failure code other than DBADDRESS_ERROR still fails the test.
                    Assert.IsTrue(API_RETURN_CODES_CS.DBADDRESS_ERROR == api_last_error);
                    testContextInstance.WriteLine("Couldn't set invalid person class id for visitor");
                }
                else
                {
                    FailWithErrorText("Could set invalid person class in visitor object!");
                }

                wrongVisClassId = "CC00000000000001";
            }
        }

      
    }
}
