/*
 * Declares an MSTest test class on top of ACEAPITest that holds one id field and an empty
 * constructor.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using W32_ACEInterface;

namespace APIConsole
{
    [TestClass]
    public class MandatoryTest : ACEAPITest
    {

        private string tempId;


        public MandatoryTest()
        {
        }
    }
}
