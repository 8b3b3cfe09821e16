/*
 * Tests the rules the record classes keep, each against its own logged-in engine. A typical test
 * adds records, checks what Get, Update, Delete and queries return, and deletes what it added. The
 * negative cases assert a specific return code and that nothing was stored: a person without a
 * last name, a deleted door read again, and a person class of the wrong type given to a visitor.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using W32_ACEInterface;

namespace APIMasterTest
{
    /// <summary>
    /// The rules that the records rest on: required fields, ids, person classes, cards, custom fields and queries.
    /// </summary>
    [TestClass]
    public class RecordRulesTest : ACEAPITest
    {
        [TestMethod]
        unsafe public void Negative_AddPersonWithoutLastName()
        {
            using (ACEPersons persSet = new ACEPersons(CreateAndLoginAccessEngine()))
            using (ACEQuery query = new ACEQuery(persSet.GetAccessEngine()))
            {
                // The session guid serves as a phone number that only this test writes, so the
                // query below finds rows from this test alone.
                String phonePrivate = new String(SessionGuid);
                persSet.LASTNAME = "";
                persSet.PHONEPRIVATE = phonePrivate;
                Assert.AreEqual(API_RETURN_CODES_CS.LASTNAME_MISSING, persSet.Add());
                // ACERecord sets the id only when Add returns OK, so a rejected Add leaves it
                // empty.
                Assert.IsTrue(String.IsNullOrEmpty(persSet.GetPersonId()));

                FailIfNecessary(query.Select("PERSID", "PERSONS", "PHONEPRIVATE = '" + phonePrivate + "'"));
                // No row with that phone number means the rejected Add stored nothing.
                Assert.IsFalse(query.FetchNextRow());
            }
        }

        [TestMethod]
        public void Negative_GetAndDeleteDeletedPegaSysDoor()
        {
            using (ACEPegaSysDoor door = new ACEPegaSysDoor(CreateAndLoginAccessEngine()), doorCheck = new ACEPegaSysDoor(door.GetAccessEngine()))
            {
                FailIfNecessary(door.Add());
                FailIfNecessary(doorCheck.Get(door.GetDoorId()));
                FailIfNecessary(door.Delete());
                // doorCheck still holds the id it read before the delete. A new Get of that id and
                // a second Delete both return DBADDRESS_ERROR.
                Assert.AreEqual(API_RETURN_CODES_CS.DBADDRESS_ERROR, doorCheck.Get(door.GetDoorId()));
                Assert.AreEqual(API_RETURN_CODES_CS.DBADDRESS_ERROR, door.Delete());
            }
        }

        [TestMethod]
        public void Negative_SetPersonClassOfPersonsForVisitor()
        {
            using (ACEVisitors visSource = new ACEVisitors(CreateAndLoginAccessEngine()), visCopy = new ACEVisitors(visSource.GetAccessEngine()))
            using (ACEQuery query = new ACEQuery(visSource.GetAccessEngine()))
            {
                // A class of type 'P' is chosen on purpose, because SetPersClassId accepts only
                // type 'V'.
                FailIfNecessary(query.Select("PERSCLASSID", "PERSCLASSES", "PERSCLASSTYPE = 'P'"));
                Assert.IsTrue(query.FetchNextRow());
                ACEColumnValue value = new ACEColumnValue();
                FailIfNecessary(query.GetRowData("PERSCLASSID", value));
                // Only the selected column can be read from the row; PERSCLASSTYPE appears in the
                // condition but was not selected.
                Assert.AreEqual(API_RETURN_CODES_CS.COLUMN_NOT_FOUND, query.GetRowData("PERSCLASSTYPE", new ACEColumnValue()));

                visSource.LASTNAME = "Visitor API MANAGED with class of persons";
                Assert.AreEqual(API_RETURN_CODES_CS.DBADDRESS_ERROR, visSource.SetPersClassId(value.value));
                Assert.IsTrue(String.IsNullOrEmpty(visSource.GetPersonClassId()));
                FailIfNecessary(visSource.Add());
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                // The rejected class was never stored, so Add fell back to the default visitor
                // class and the copy read back has a different class id.
                Assert.AreNotEqual(value.value, visCopy.GetPersonClassId());
                FailIfNecessary(visSource.Delete());
            }
        }

        [TestMethod]
        public void RemoveAllCardsAndLockoutIdsOfExistingPersonAndVisitor()
        {
            using (ACEPersons persSet = new ACEPersons(CreateAndLoginAccessEngine()))
            using (ACEVisitors visSet = new ACEVisitors(persSet.GetAccessEngine()))
            using (ACECards cardSet = new ACECards(persSet.GetAccessEngine()))
            {
                SetLastName(persSet);
                FailIfNecessary(persSet.Add());
                // A person id names no card, so the card Get inside AddCard fails with
                // DBADDRESS_ERROR.
                Assert.AreEqual(API_RETURN_CODES_CS.DBADDRESS_ERROR, persSet.AddCard(persSet.GetPersonId()));
                cardSet.CARDNO = "12348888";
                FailIfNecessary(cardSet.Add());
                FailIfNecessary(persSet.AddCard(cardSet.GetCardId()));
                FailIfNecessary(persSet.RemoveAllCards());
                FailIfNecessary(cardSet.Get(cardSet.GetCardId()));
                // RemoveAllCards set the card's PERSID to null and updated the card; the fresh Get
                // shows that stored value.
                Assert.IsNull(cardSet.PERSID);

                List<string> ids = new List<string>();
                FailIfNecessary(persSet.GetAllLockoutIds(persSet.GetPersonId(), ids));
                Assert.AreEqual(0, ids.Count);
                SetLastName(visSet);
                FailIfNecessary(visSet.Add());
                // The same list is reused, so a count of zero afterwards covers both the person
                // and the visitor lookups.
                FailIfNecessary(visSet.GetAllLockoutIds(visSet.GetVisitorId(), ids));
                Assert.AreEqual(0, ids.Count);

                FailIfNecessary(visSet.Delete());
                FailIfNecessary(cardSet.Delete());
                FailIfNecessary(persSet.Delete());
            }
        }

        [TestMethod]
        public void UpdateVisitorKeepsDatesThatAreNotSet()
        {
            using (ACEVisitors visSet = new ACEVisitors(CreateAndLoginAccessEngine()), visCheck = new ACEVisitors(visSet.GetAccessEngine()))
            {
                SetLastName(visSet);
                FailIfNecessary(visSet.Add());
                // The date was never set, so GetDate reads the missing field as an all-zero
                // ACEDateT and caches that object.
                Assert.AreEqual(0, visSet.DATEOFBIRTH.m_iYear);
                visSet.FIRSTREGISTRATION = new ACEDateT(3, 10, 2007);
                FailIfNecessary(visSet.Update());

                FailIfNecessary(visCheck.Get(visSet.GetVisitorId()));
                ACEDateT dateValueOut;
                FailIfNecessary(visCheck.GetCustomFieldValue("DATEOFBIRTH", out dateValueOut));
                // DATEOFBIRTH stayed at zero after being read above, so WriteDates stored it as
                // null and it reads back as no date.
                Assert.IsNull(dateValueOut);
                Assert.AreEqual(new ACEDateT(3, 10, 2007), visCheck.FIRSTREGISTRATION);
                FailIfNecessary(visSet.Delete());
            }
        }

        [TestMethod]
        public void ResetCustomFieldValue()
        {
            using (ACEPersons persSet = new ACEPersons(CreateAndLoginAccessEngine()), persChangeSet = new ACEPersons(persSet.GetAccessEngine()))
            {
                SetLastName(persSet);
                FailIfNecessary(persSet.SetCustomFieldValue("Datumfeld", new ACEDateT(3, 10, 2007)));
                FailIfNecessary(persSet.Add());
                // Resetting writes null into the field, and Update stores that, so the second
                // object reads no date back.
                FailIfNecessary(persSet.ResetCustomFieldValue("Datumfeld"));
                FailIfNecessary(persSet.Update());

                ACEDateT dateValueOut = new ACEDateT();
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                FailIfNecessary(persChangeSet.GetCustomFieldValue("Datumfeld", out dateValueOut));
                Assert.IsNull(dateValueOut);
                FailIfNecessary(persSet.Delete());
            }
        }
    }
}
