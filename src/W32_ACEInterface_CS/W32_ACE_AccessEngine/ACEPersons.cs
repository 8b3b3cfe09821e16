/*
 * Gives a person record its typed fields, card links, lockout ids and custom fields, all built on
 * the name-to-text field map of ACERecord. Each card change goes through its own ACECards record:
 * the card is read, its PERSID is set, and the card is updated. Lockout ids are found in two
 * steps. First the record in LockoutIdTable is read for its PERSID, then LOCKOUTS is queried for
 * that person, which lets ACEVisitors reuse the lookup with visitor ids. Custom fields are stored
 * as text under their own name, so every typed getter and setter converts through a string.
 */
using System;
using System.Collections.Generic;

namespace W32_ACEInterface
{
    // A person: its fields in the table PERSONS, its custom fields (RESERVE1 to RESERVE10 among them)
    // stored by name beside it.
    public class ACEPersons : ACERecord
    {
        public ACEPersons(AccessEngine accessEngine)
            : base(accessEngine, "PERSONS")
        {
        }

        // the table of the ids that GetAllLockoutIds takes; its records name their person in PERSID
        internal virtual string LockoutIdTable
        {
            // ACEVisitors overrides this so that the same lookup takes visitor ids; for a person,
            // the record read is the person itself.
            get { return "PERSONS"; }
        }

        public string GetPersonId()
        {
            return GetId();
        }

        public string LASTNAME { get { return GetField("LASTNAME"); } set { SetField("LASTNAME", value); } }
        /// <summary>
        /// Enum fields are stored as their integer text; an absent field reads as 0 through GetInt.
        /// </summary>
        public ACEMaritalStateT MARITALSTATUS { get { return (ACEMaritalStateT)GetInt("MARITALSTATUS"); } set { SetInt("MARITALSTATUS", (int)value); } }
        public string PHONEPRIVATE { get { return GetField("PHONEPRIVATE"); } set { SetField("PHONEPRIVATE", value); } }
        /// <summary>
        /// These flags have no setter; each read creates an ACEBoolT from this record and the field
        /// name.
        /// </summary>
        public ACEBoolT PERMOPEN { get { return GetBool("PERMOPEN"); } }
        public ACEBoolT REMOTECTRL1 { get { return GetBool("REMOTECTRL1"); } }
        public ACEBoolT REMOTECTRL2 { get { return GetBool("REMOTECTRL2"); } }
        public ACEPersonIdentModeT IDENTIFICATIONMODE { get { return (ACEPersonIdentModeT)GetInt("IDENTIFICATIONMODE"); } set { SetInt("IDENTIFICATIONMODE", (int)value); } }
        public int HEIGHT { get { return GetInt("HEIGHT"); } set { SetInt("HEIGHT", value); } }
        public DateTime? DATELASTCARD { get { return GetDateTime("DATELASTCARD"); } set { SetDateTime("DATELASTCARD", value); } }

        public string RESERVE1 { get { return GetField("RESERVE1"); } set { SetField("RESERVE1", value); } }
        public string RESERVE2 { get { return GetField("RESERVE2"); } set { SetField("RESERVE2", value); } }
        public string RESERVE3 { get { return GetField("RESERVE3"); } set { SetField("RESERVE3", value); } }
        public string RESERVE4 { get { return GetField("RESERVE4"); } set { SetField("RESERVE4", value); } }
        public string RESERVE5 { get { return GetField("RESERVE5"); } set { SetField("RESERVE5", value); } }
        public string RESERVE6 { get { return GetField("RESERVE6"); } set { SetField("RESERVE6", value); } }
        public string RESERVE7 { get { return GetField("RESERVE7"); } set { SetField("RESERVE7", value); } }
        public string RESERVE8 { get { return GetField("RESERVE8"); } set { SetField("RESERVE8", value); } }
        public string RESERVE9 { get { return GetField("RESERVE9"); } set { SetField("RESERVE9", value); } }
        public string RESERVE10 { get { return GetField("RESERVE10"); } set { SetField("RESERVE10", value); } }

        #region cards

        public API_RETURN_CODES_CS AddCard(string cardId)
        {
            // Links the card to this person by writing the person id into the card's PERSID. The
            // card id must name an existing card, or the Get fails and that code is returned.
            return SetCardPerson(cardId, GetPersonId());
        }

        public API_RETURN_CODES_CS RemoveAllCards()
        {
            List<string> cardIds = new List<string>();
            // Collects the card ids first and then changes the cards; each card whose PERSID is
            // this person gets PERSID set to null.
            API_RETURN_CODES_CS nRetCode = ACEQuery.SelectValues(GetAccessEngine(), "CARDID", "CARDS", "PERSID = '" + GetPersonId() + "'", cardIds);
            foreach (string cardId in cardIds)
            {
                // After the first failure the remaining cards are skipped and that code is
                // returned. A failed query skips all of them.
                if (nRetCode == API_RETURN_CODES_CS.OK)
                    nRetCode = SetCardPerson(cardId, null);
            }
            return nRetCode;
        }

        private API_RETURN_CODES_CS SetCardPerson(string cardId, string persId)
        {
            using (ACECards card = new ACECards(GetAccessEngine()))
            {
                API_RETURN_CODES_CS nRetCode = card.Get(cardId);
                if (nRetCode != API_RETURN_CODES_CS.OK)
                    return nRetCode;
                card.PERSID = persId;
                return card.Update();
            }
        }

        #endregion

        #region lockouts

        public API_RETURN_CODES_CS GetAllLockoutIds(string id, List<string> ids)
        {
            using (ACERecord record = new ACERecord(GetAccessEngine(), LockoutIdTable))
            {
                API_RETURN_CODES_CS nRetCode = record.Get(id);
                if (nRetCode != API_RETURN_CODES_CS.OK)
                    return nRetCode;
                // The PERSID read from that record, not the id passed in, selects the lockouts, so
                // a visitor id leads to the lockouts of its person.
                return ACEQuery.SelectValues(GetAccessEngine(), "LOCKOUTID", "LOCKOUTS", "PERSID = '" + record.GetField("PERSID") + "'", ids);
            }
        }

        public API_RETURN_CODES_CS GetAllLockoutIdsCount(string id, out int count)
        {
            List<string> ids = new List<string>();
            API_RETURN_CODES_CS nRetCode = GetAllLockoutIds(id, ids);
            // The count is set even when the lookup fails, from whatever the list holds at that
            // point.
            count = ids.Count;
            return nRetCode;
        }

        #endregion

        #region custom fields

        public API_RETURN_CODES_CS SetCustomFieldValue(string name, string value)
        {
            SetField(name, value);
            return API_RETURN_CODES_CS.OK;
        }

        public API_RETURN_CODES_CS SetCustomFieldValue(string name, bool bValue)
        {
            // Boolean custom fields go through the same ACEBoolT as the flag properties.
            GetBool(name).SetValue(bValue);
            return API_RETURN_CODES_CS.OK;
        }

        // ACETimeT, ACEDateT and ACEDateTimeT
        public API_RETURN_CODES_CS SetCustomFieldValue(string name, ACEValueT value)
        {
            // A null value clears the field; any other value is stored as its ToString text, and
            // the matching GetCustomFieldValue overload passes that text to Parse.
            return SetCustomFieldValue(name, value == null ? null : value.ToString());
        }

        public API_RETURN_CODES_CS ResetCustomFieldValue(string name)
        {
            return SetCustomFieldValue(name, (string)null);
        }

        public API_RETURN_CODES_CS GetCustomFieldValue(string name, out string value)
        {
            value = GetField(name);
            // Every getter here returns OK. A field never set gives null, and the typed getters
            // pass that text to Parse.
            return API_RETURN_CODES_CS.OK;
        }

        public API_RETURN_CODES_CS GetCustomFieldValue(string name, out bool bValue)
        {
            bValue = GetBool(name).Value();
            return API_RETURN_CODES_CS.OK;
        }

        public API_RETURN_CODES_CS GetCustomFieldValue(string name, out ACETimeT value)
        {
            value = ACETimeT.Parse(GetField(name));
            return API_RETURN_CODES_CS.OK;
        }

        public API_RETURN_CODES_CS GetCustomFieldValue(string name, out ACEDateT value)
        {
            value = ACEDateT.Parse(GetField(name));
            return API_RETURN_CODES_CS.OK;
        }

        public API_RETURN_CODES_CS GetCustomFieldValue(string name, out ACEDateTimeT value)
        {
            value = ACEDateTimeT.Parse(GetField(name));
            return API_RETURN_CODES_CS.OK;
        }

        #endregion
    }
}
