using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace APIConsole
{

    /******** Summary description for APICommands 
       This tests all commands that are defined in the C# HighLevel API. 
       A lot of APICommands have been defined in UnManagedTest.cpp This is just rudimentary 
       because none of these functions request any parameters. 
       Much more complex with RequestGrantAccess, RequestDenyAccess, ...
       with plenty of struct parameters to be defined in ManagedTest.cs )
     */

    [TestClass]
    public partial class APICommandsTest : ACEAPITest
    {
        [TestMethod]
        public void _APICommandsTest_RequestGrantAccess()
        {
            FailIfNecessary(RequestGrantAccessWithAllParameters());
        }

        public API_RETURN_CODES RequestGrantAccessWithAllParameters()
        {
            // Parameter sets 1 and 2 are tried in order. The first code other than API_E_NO_ERROR
            // is returned, and the second set is skipped.
            for (int i = 1; i <= 2; i++)
            {
                API_RETURN_CODES apiRetCode = RequestGrantAccessWithParameter(i);
                if (apiRetCode != API_RETURN_CODES.API_E_NO_ERROR)
                    return apiRetCode;
            }
            return API_RETURN_CODES.API_E_NO_ERROR;
        }


        #region Negatives


        [TestMethod]
        public void _APICommandsTest_RequestGrantAccessWhileSwitchingTheMACsInBetween()
        {
            _APICommandsTest_RequestGrantAccess();
            _APICommandsTest_RequestSwitchMAC();
            // Waits 150000 ms, which is 2.5 minutes, the same span the negative variant polls for.
            System.Threading.Thread.Sleep(150000);
            _APICommandsTest_RequestGrantAccess();
        }

        [TestMethod]
        public void Negative_RequestGrantAccessWhileSwitchingTheMACsInBetween()
        {
            _APICommandsTest_RequestGrantAccess();
            _APICommandsTest_RequestSwitchMAC();

            bool insideLoop = true;
            System.DateTime startTime = System.DateTime.Now;
            // Polls for 2.5 minutes, once per second, because of the Sleep at the end of each
            // pass.
            while (System.DateTime.Now.Subtract(startTime).Duration().TotalMinutes < 2.5)

            {
                if (insideLoop)
                {
                    for (int i = 1; i <= 2; i++)
                    {
                        API_RETURN_CODES apiRetCode = RequestGrantAccessWithParameter(i);

                        // insideLoop stays true only while every request succeeds. After the first
                        // failure no more requests are sent, and the check after the loop reports
                        // whether any failure was seen.
                        insideLoop = apiRetCode == API_RETURN_CODES.API_E_NO_ERROR;

                        //if apiRetCode is not API_E_NO_ERROR then the loop should be exited 
                        if (apiRetCode != API_RETURN_CODES.API_E_NO_ERROR)
                            break;          //the loop should be exited 
                    }
                }
                System.Threading.Thread.Sleep(1000);
            }

            if (insideLoop)
                FailWithErrorText("The requests for granting access succeeded even though there is a situation where none of the MACs is available");
        }

        #endregion
    }
}
