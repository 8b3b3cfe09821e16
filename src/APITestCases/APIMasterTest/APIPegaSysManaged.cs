/*
 * MSTest class for PegaSys objects managed through the access engine. Before each test,
 * InitializeIds resets every stored id to an empty string. After each test, CleanUp compares iTest
 * with the test enum to decide which objects to fetch by those ids and delete. Each cleanup branch
 * opens its own wrapper objects on a newly created and logged-in engine. It nests one using block
 * per object, so the next deletion runs while the earlier wrappers are still open.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using W32_ACEInterface;

namespace APIMasterTest
{
    [TestClass]
    public class APIPegaSysManaged : ACEAPITest
    {
        /// <summary>
        /// Only sacard, doorgroup and authperperson have a cleanup branch. For any other iTest
        /// value, CleanUp deletes nothing.
        /// </summary>
        enum test
        {
            sacard,
            door,
            group,
            doorgroup,
            authperperson,
            groupsperauth
        };
        private string saDoorId;
        private string saGroupId;
        private string gPersonId;
        private string gCardId;
        private string gSaCardId;
        private string tempId;
        /// <summary>
        /// Holds the integer value of a test enum member. CleanUp compares it against the casts of
        /// those members.
        /// </summary>
        private int iTest;

        /// <summary>
        /// Runs before each test, so an id left over from the previous test is never deleted again.
        /// iTest is not reset here.
        /// </summary>
        [TestInitialize]
        public void InitializeIds()
        {
            saDoorId = "";
            saGroupId = "";
            tempId = "";
            gPersonId = "";
            gCardId = "";
            gSaCardId = "";
        }

        [TestCleanup]
        public void CleanUp()
        {
            // Cleanup uses its own logged-in engine instead of one held from the test body.
            AccessEngine ae_fallback = CreateAndLoginAccessEngine();

            // Deletes in a fixed order: the authorization record, the door, the PegaSys card, the
            // card, and last the person. Every step passes its delete result to FailIfNecessary.
            if ((int)test.authperperson == iTest)
            {
                using (ACEPegaSysAuthPerPerson sa_auth_person = new ACEPegaSysAuthPerPerson(ae_fallback))
                {
                    // The result of Get is not checked, so Delete acts on whatever state Get
                    // leaves behind.
                    sa_auth_person.Get(tempId);
                    FailIfNecessary(sa_auth_person.Delete());

                    using (ACEPegaSysDoor door = new ACEPegaSysDoor(ae_fallback))
                    {
                        door.Get(saDoorId);
                        FailIfNecessary(door.Delete());

                        using (ACEPegaSysCard sa_card = new ACEPegaSysCard(ae_fallback))
                        {
                            sa_card.Get(gSaCardId);
                            FailIfNecessary(sa_card.Delete());

                            using (ACECards card = new ACECards(ae_fallback))
                            {
                                card.Get(gCardId);
                                FailIfNecessary(card.Delete());

                                using (ACEPersons per = new ACEPersons(ae_fallback))
                                {
                                    per.Get(gPersonId);
                                    FailIfNecessary(per.Delete());
                                }
                            }
                        }
                    }
                }
            }

            // Deletes the door group, the door and the group. Unlike the other branches, this one
            // ignores the delete results, so a failed delete here never fails the test.
            if ((int)test.doorgroup == iTest)
            {
                using (ACEPegaSysDoorGroup door_group = new ACEPegaSysDoorGroup(ae_fallback))
                {
                    door_group.Get(tempId);
                    door_group.Delete();

                    using (ACEPegaSysDoor door = new ACEPegaSysDoor(ae_fallback))
                    {
                        door.Get(saDoorId);
                        door.Delete();

                        using (ACEPegaSysGroup sa_group = new ACEPegaSysGroup(ae_fallback))
                        {
                            sa_group.Get(saGroupId);
                            sa_group.Delete();
                        }
                    }
                }
            }

            // Same card, card and person sequence as the tail of the authperperson branch, without
            // the authorization record and door.
            if ((int)test.sacard == iTest)
            {
                using (ACEPegaSysCard sa_card = new ACEPegaSysCard(ae_fallback))
                {
                    sa_card.Get(gSaCardId);
                    FailIfNecessary(sa_card.Delete());

                    using (ACECards card = new ACECards(ae_fallback))
                    {
                        card.Get(gCardId);
                        FailIfNecessary(card.Delete());

                        using (ACEPersons per = new ACEPersons(ae_fallback))
                        {
                            per.Get(gPersonId);
                            FailIfNecessary(per.Delete());
                        }
                    }
                }
            }
        }
    }
}
