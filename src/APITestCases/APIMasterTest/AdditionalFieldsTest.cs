/*
 * Tests custom (additional) person fields through the managed ACEPersons wrapper. Each test logs
 * in an AccessEngine, adds a person, writes values with SetCustomFieldValue or the RESERVE
 * properties, and saves them with Update. It then loads the same person into a second ACEPersons
 * by GetPersonId, compares the values and deletes the person. Add has to run before the writes so
 * the person has an id to reload by. The helpers share one naming scheme of 80 fields, 8 fixed
 * names plus 72 generated GenAdd names, for setting, checking and resetting values.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using System.Collections.Generic;

namespace APIMasterTest
{
    /// <summary>
    /// Summary description for AdditionalFieldsTest
    /// </summary>
    [TestClass]
    public class AdditionalFieldsTest : ACEAPITest
    {
        #region Additional Dynamic Fields

        [TestMethod]
        public void AddManagedPersonAndSetValuesForAdditionalFields()
        {
        
           bool boolValue=true;
           AccessEngine accessEngine = CreateAndLoginAccessEngine();

           // The using block disposes the wrapper even when an assertion throws, but the person is
           // deleted only if the test reaches the Delete call.
           using (ACEPersons managedPerson1 = new ACEPersons(accessEngine))
            {
            //Get all values from the managed struct 
            SetLastName(managedPerson1);

            //variables are declared now
            //so, now we add this person 
            FailIfNecessary(managedPerson1.Add());

            //Write the variables 
            string stringValueIn = "Testwörtle";
            // Each typed value is written and saved with its own Update, so a failing field type
            // shows up at the call that wrote it.
            FailIfNecessary(managedPerson1.SetCustomFieldValue("MyAdditionalField2", stringValueIn));
            FailIfNecessary(managedPerson1.Update());
            FailIfNecessary(managedPerson1.SetCustomFieldValue("Der Seebär", boolValue));
            FailIfNecessary(managedPerson1.Update());
            
            ACETimeT timeValueIn = new ACETimeT(23, 50, 0);
            FailIfNecessary(managedPerson1.SetCustomFieldValue("Uhrzeitfeld", timeValueIn));
            FailIfNecessary(managedPerson1.Update());

            ACEDateT dateValueIn = new ACEDateT(17, 9, 1961);
            FailIfNecessary(managedPerson1.SetCustomFieldValue("Datumfeld", dateValueIn));
            FailIfNecessary(managedPerson1.Update());
            
            ACEDateTimeT dateTimeValueIn = new ACEDateTimeT(17, 9, 1961, 23, 50, 0);
            FailIfNecessary(managedPerson1.SetCustomFieldValue("Datum+Uhrzeitfeld", dateTimeValueIn)); 
            FailIfNecessary(managedPerson1.Update());

            //get these additional fields 
            using (ACEPersons managedPerson2 = new ACEPersons(accessEngine))
            {
                 // A second wrapper on the same engine loads the person by id, so the checks below
                 // read back saved values and not the ones cached in managedPerson1.
                 FailIfNecessary(managedPerson2.Get(managedPerson1.GetPersonId()));

                 //Check now that these values really have been written 
                 string stringValueOut = null;
                 FailIfNecessary(managedPerson2.GetCustomFieldValue("MyAdditionalField2", out stringValueOut));
                 Assert.IsTrue(stringValueIn == stringValueOut);

                 bool boolValueOut;
                 FailIfNecessary(managedPerson2.GetCustomFieldValue("Der Seebär", out boolValueOut));
                 Assert.IsTrue(boolValue == boolValueOut);
    
                 ACETimeT timeValueOut=null;
                 FailIfNecessary(managedPerson2.GetCustomFieldValue("Uhrzeitfeld", out timeValueOut));
                 Assert.IsTrue(timeValueIn == timeValueOut);

                 ACEDateT dateValueOut=null;
                 FailIfNecessary(managedPerson2.GetCustomFieldValue("Datumfeld", out dateValueOut));
                 // The returned date is wrapped in a new ACEDateT before the comparison, while the
                 // time and datetime values are compared directly as returned.
                 var dateValueCheck = new ACEDateT(dateValueOut);
                 Assert.IsTrue(dateValueIn == dateValueCheck);

                 ACEDateTimeT dateTimeValueOut=null;
                 FailIfNecessary(managedPerson2.GetCustomFieldValue("Datum+Uhrzeitfeld", out dateTimeValueOut));
                 Assert.IsTrue(dateTimeValueIn == dateTimeValueOut);

                //Now delete this person
                FailIfNecessary(managedPerson1.Delete());
            }
        }
        }

        /// <summary>
        /// Round trip over all 80 dictionary fields: set them, check them against a reload from a
        /// separate session, then reset them and delete the person.
        /// </summary>
        [TestMethod]
        public void AddManagedPersonAndSetAndResetValuesFor80AdditionalFields()
        {
            using (var actualPerson = new ACEPersons(CreateAndLoginAccessEngine()))
            {
            //Add a managed struct 
            SetLastName(actualPerson);
            FailIfNecessary(actualPerson.Add());

            //Now set the 80 additional fields
            UpdateManagedPersonAndSetValuesFor80AdditionalFields(actualPerson);

            //Reload this person and check values 
            ReloadManagedPersonAndCheckValuesFor80AdditionalFields(actualPerson);
            // Reloads actualPerson from storage by its own id, so the reset helper starts from the
            // saved state.
            actualPerson.Get(actualPerson.GetPersonId());

            //wieder zurücksetzen 
            UpdateManagedPersonAndResetValuesFor80AdditionalFields(actualPerson);
            
            //Person löschen
            FailIfNecessary(actualPerson.Delete());
            }
        }

        //Backwards compatibility for fields RESERVE1 through RESERVE10 
        [TestMethod]
        public void AddManagedPersonAndSetValuesForDeprecatedRESERVEFields()
        {
           AccessEngine accessEngine = CreateAndLoginAccessEngine();

           using (ACEPersons managedPerson1 = new ACEPersons(accessEngine))
            {

            SetLastName(managedPerson1);

            // RESERVE1 to RESERVE5 are set before Add and RESERVE6 to RESERVE10 before Update, so
            // the properties are tested on both the insert path and the update path.
            managedPerson1.RESERVE1 = "Reserve01";
            managedPerson1.RESERVE2 = "Reserve02";
            managedPerson1.RESERVE3 = "Reserve03";
            managedPerson1.RESERVE4 = "Reserve04";
            managedPerson1.RESERVE5 = "Reserve05";
            FailIfNecessary(managedPerson1.Add());

            managedPerson1.RESERVE6 = "Reserve06";
            managedPerson1.RESERVE7 = "Reserve07";
            managedPerson1.RESERVE8 = "Reserve08";
            managedPerson1.RESERVE9 = "Reserve09";
            managedPerson1.RESERVE10 = "Reserve10";
            FailIfNecessary(managedPerson1.Update());

            using (ACEPersons managedPerson3 = new ACEPersons(accessEngine))
            {
            FailIfNecessary(managedPerson3.Get(managedPerson1.GetPersonId()));
            // Checks that the reloaded person matches both as properties and as custom fields read
            // by the names RESERVE1 to RESERVE10.
            CompareRESERVEFieldsInManagedPersons(managedPerson1, managedPerson3);

            Assert.IsTrue(managedPerson1.RESERVE1 == "Reserve01");
            Assert.IsTrue(managedPerson1.RESERVE2 == "Reserve02");
            Assert.IsTrue(managedPerson1.RESERVE3 == "Reserve03");
            Assert.IsTrue(managedPerson1.RESERVE4 == "Reserve04");
            Assert.IsTrue(managedPerson1.RESERVE5 == "Reserve05");
            Assert.IsTrue(managedPerson1.RESERVE6 == "Reserve06");
            Assert.IsTrue(managedPerson1.RESERVE7 == "Reserve07");
            Assert.IsTrue(managedPerson1.RESERVE8 == "Reserve08");
            Assert.IsTrue(managedPerson1.RESERVE9 == "Reserve09");
            Assert.IsTrue(managedPerson1.RESERVE10 == "Reserve10");

            // Clears two fields in memory, one to an empty string and one to null, before saving,
            // to test both ways of clearing a field.
            managedPerson1.RESERVE9 = ""; //"Reserve09" becomes ""
            managedPerson1.RESERVE10 = null;     //"Reserve10" becomes null

            string additionalFieldValue = null;

            // These reads run before Update, so they show that the RESERVE properties and
            // GetCustomFieldValue see the same in-memory data, including the cleared fields.
            FailIfNecessary(managedPerson1.GetCustomFieldValue("RESERVE1", out additionalFieldValue));
            Assert.IsTrue(additionalFieldValue == managedPerson1.RESERVE1);

            FailIfNecessary(managedPerson1.GetCustomFieldValue("RESERVE9", out additionalFieldValue));
            Assert.IsTrue(additionalFieldValue == managedPerson1.RESERVE9);

            FailIfNecessary(managedPerson1.GetCustomFieldValue("RESERVE10", out additionalFieldValue));
            Assert.IsTrue(additionalFieldValue == managedPerson1.RESERVE10);

            FailIfNecessary(managedPerson1.Update());

            FailIfNecessary(managedPerson3.Get(managedPerson1.GetPersonId()));
            CompareRESERVEFieldsInManagedPersons(managedPerson1, managedPerson3);

            Assert.IsTrue(managedPerson1.RESERVE1 == "Reserve01");
            Assert.IsTrue(managedPerson1.RESERVE2 == "Reserve02");
            Assert.IsTrue(managedPerson1.RESERVE3 == "Reserve03");
            Assert.IsTrue(managedPerson1.RESERVE4 == "Reserve04");
            Assert.IsTrue(managedPerson1.RESERVE5 == "Reserve05");
            Assert.IsTrue(managedPerson1.RESERVE6 == "Reserve06");
            Assert.IsTrue(managedPerson1.RESERVE7 == "Reserve07");
            Assert.IsTrue(managedPerson1.RESERVE8 == "Reserve08");
            // IsNullOrEmpty lets a cleared field read back as either null or an empty string.
            Assert.IsTrue(String.IsNullOrEmpty(managedPerson1.RESERVE9));
            Assert.IsTrue(String.IsNullOrEmpty(managedPerson1.RESERVE10));

            FailIfNecessary(managedPerson1.Delete());
            }
        }
        }
        
        #endregion
 
        #region Negatives

        // explicitly delete fields setting them to NULL
        [TestMethod]
        public void NegativeTestAddManagedPersonAndAssignNullPointersToExistingCustomFields()
        {
            AccessEngine accessEngine = CreateAndLoginAccessEngine();
            using (ACEPersons managedPerson1 = new ACEPersons(accessEngine))
            {
            string additionalFieldValue = null;

            //Get all values from the managed struct 
            SetLastName(managedPerson1);
    
            //variables are declared now
            //so, now we add this person 
            FailIfNecessary(managedPerson1.Add());

            // Fills a text field, a time field, a date field and a datetime field, so the null
            // writes below have a stored value to clear.
            string stringValueIn = "Gomaringen";
            ACETimeT timeValueIn = new ACETimeT(22, 18, 34);
            ACEDateT dateValueIn = new ACEDateT(3, 10, 2007);
            ACEDateTimeT dateTimeValueIn = new ACEDateTimeT(17, 9, 2006, 21, 55, 16);

            FailIfNecessary(managedPerson1.SetCustomFieldValue("MyAdditionalField2", stringValueIn));
            FailIfNecessary(managedPerson1.SetCustomFieldValue("Uhrzeitfeld", timeValueIn));
            FailIfNecessary(managedPerson1.SetCustomFieldValue("Datumfeld", dateValueIn));
            FailIfNecessary(managedPerson1.SetCustomFieldValue("Datum+Uhrzeitfeld", dateTimeValueIn));
            FailIfNecessary(managedPerson1.Update());

            //get these additional fields and check 
            using (ACEPersons managedPerson2 = new ACEPersons(accessEngine))
            {
            FailIfNecessary( managedPerson2.Get(managedPerson1.GetPersonId()));

            additionalFieldValue = null;
            // All four fields are read through the string overload, including the time and date
            // fields, and each must return a non-empty text form.
            FailIfNecessary(managedPerson1.GetCustomFieldValue("MyAdditionalField2", out additionalFieldValue));
            Assert.IsFalse(string.IsNullOrEmpty(additionalFieldValue));

            additionalFieldValue = null;
            FailIfNecessary(managedPerson1.GetCustomFieldValue("Uhrzeitfeld", out additionalFieldValue));
            Assert.IsFalse(string.IsNullOrEmpty(additionalFieldValue));

            additionalFieldValue = null;
            FailIfNecessary(managedPerson1.GetCustomFieldValue("Datumfeld", out additionalFieldValue));
            Assert.IsFalse(string.IsNullOrEmpty(additionalFieldValue));

            additionalFieldValue = null;
            FailIfNecessary(managedPerson1.GetCustomFieldValue("Datum+Uhrzeitfeld", out additionalFieldValue));
            Assert.IsFalse(string.IsNullOrEmpty(additionalFieldValue));

            //Write the variable "NULL" 
            string stringNullPtr = null;
            // Typed null variables choose the matching SetCustomFieldValue overload at compile
            // time; a bare null argument could not pick an overload.
            ACETimeT timeNullPtr = null;
            ACEDateT dateNullPtr = null;
            ACEDateTimeT dateTimeNullPtr = null;
            FailIfNecessary(managedPerson1.SetCustomFieldValue("MyAdditionalField2", stringNullPtr));
            FailIfNecessary(managedPerson1.SetCustomFieldValue("Uhrzeitfeld", timeNullPtr));
            FailIfNecessary(managedPerson1.SetCustomFieldValue("Datumfeld", dateNullPtr));
            FailIfNecessary(managedPerson1.SetCustomFieldValue("Datum+Uhrzeitfeld", dateTimeNullPtr));
            FailIfNecessary(managedPerson1.Update());

            // Reloading into managedPerson2 shows that the nulls were saved, and each field must
            // now read back as null or empty through the string overload.
            FailIfNecessary(managedPerson2.Get(managedPerson1.GetPersonId()));
            stringNullPtr = null;
            FailIfNecessary(managedPerson2.GetCustomFieldValue("MyAdditionalField2", out stringNullPtr));
            Assert.IsTrue(string.IsNullOrEmpty(stringNullPtr));
            stringNullPtr = null;
            FailIfNecessary(managedPerson2.GetCustomFieldValue("Uhrzeitfeld", out stringNullPtr));
            Assert.IsTrue(string.IsNullOrEmpty(stringNullPtr));
            stringNullPtr = null;
            FailIfNecessary(managedPerson2.GetCustomFieldValue("Datumfeld", out stringNullPtr));
            Assert.IsTrue(string.IsNullOrEmpty(stringNullPtr));
            stringNullPtr = null;
            FailIfNecessary(managedPerson2.GetCustomFieldValue("Datum+Uhrzeitfeld", out stringNullPtr));
            Assert.IsTrue(string.IsNullOrEmpty(stringNullPtr));

            //Now delete this person
            FailIfNecessary(managedPerson1.Delete());
            }
            }
        }


        #endregion


        #region helper functions

        /// <summary>
        /// Takes raw Persons pointers, so it needs an unsafe context; it only forwards both
        /// pointers to the base Compare with its flag set to true.
        /// </summary>
        unsafe public void CompareUnmanagedPersons(Persons* person1, Persons* person2)
        {
            Compare(person1, person2, true);
        }

        /// <summary>
        /// The first block asserts that the two persons' RESERVE properties are equal. The second
        /// block asserts that reading person2 by field name RESERVE1 to RESERVE10 gives person1's
        /// property values, so the property and custom-field views must agree.
        /// </summary>
        public void CompareRESERVEFieldsInManagedPersons(ACEPersons person1, ACEPersons person2)
        {
            string stringValueOut = null;

            Assert.IsTrue(person1.RESERVE1 == person2.RESERVE1);
            Assert.IsTrue(person1.RESERVE2 == person2.RESERVE2);
            Assert.IsTrue(person1.RESERVE3 == person2.RESERVE3);
            Assert.IsTrue(person1.RESERVE4 == person2.RESERVE4);
            Assert.IsTrue(person1.RESERVE5 == person2.RESERVE5);
            Assert.IsTrue(person1.RESERVE6 == person2.RESERVE6);
            Assert.IsTrue(person1.RESERVE7 == person2.RESERVE7);
            Assert.IsTrue(person1.RESERVE8 == person2.RESERVE8);
            Assert.IsTrue(person1.RESERVE9 == person2.RESERVE9);
            Assert.IsTrue(person1.RESERVE10 == person2.RESERVE10);

            stringValueOut = null;
            FailIfNecessary(person2.GetCustomFieldValue("RESERVE1", out stringValueOut));
            Assert.IsTrue(person1.RESERVE1 == stringValueOut);

            FailIfNecessary(person2.GetCustomFieldValue("RESERVE2", out stringValueOut));
            Assert.IsTrue(person1.RESERVE2 == stringValueOut);

            FailIfNecessary(person2.GetCustomFieldValue("RESERVE3", out stringValueOut));
            Assert.IsTrue(person1.RESERVE3 == stringValueOut);

            FailIfNecessary(person2.GetCustomFieldValue("RESERVE4", out stringValueOut));
            Assert.IsTrue(person1.RESERVE4 == stringValueOut);

            FailIfNecessary(person2.GetCustomFieldValue("RESERVE5", out stringValueOut));
            Assert.IsTrue(person1.RESERVE5 == stringValueOut);

            FailIfNecessary(person2.GetCustomFieldValue("RESERVE6", out stringValueOut));
            Assert.IsTrue(person1.RESERVE6 == stringValueOut);

            FailIfNecessary(person2.GetCustomFieldValue("RESERVE7", out stringValueOut));
            Assert.IsTrue(person1.RESERVE7 == stringValueOut);

            FailIfNecessary(person2.GetCustomFieldValue("RESERVE8", out stringValueOut));
            Assert.IsTrue(person1.RESERVE8 == stringValueOut);

            FailIfNecessary(person2.GetCustomFieldValue("RESERVE9", out stringValueOut));
            Assert.IsTrue(person1.RESERVE9 == stringValueOut);

            FailIfNecessary(person2.GetCustomFieldValue("RESERVE10", out stringValueOut));
            Assert.IsTrue(person1.RESERVE10 == stringValueOut);
        }

        /// <summary>
        /// Writes all 80 dictionary values as strings, including the BOOL, TIME, DATE, DATETIME and
        /// CHOICE generated fields, then saves them with a single Update.
        /// </summary>
        public void UpdateManagedPersonAndSetValuesFor80AdditionalFields(ACEPersons person)
        {
            //fill this dictionary 
            var dict = CreateDictionaryOf80AdditionalFieldsAndValues();

            //iterate over the dictionary 
            foreach (KeyValuePair<string, string> keyValuePair in dict)
            {
                string strValue = keyValuePair.Value;
                string strKey = keyValuePair.Key;

                FailIfNecessary( person.SetCustomFieldValue(strKey, strValue));
            }
            //Update 
            FailIfNecessary(person.Update());
        }


        public void ReloadManagedPersonAndCheckValuesFor80AdditionalFields(ACEPersons person)
        {
            // Loads the copy through a newly created and logged-in AccessEngine, so the values are
            // read back in a separate session from the person under test.
            using (ACEPersons person2 = new ACEPersons(CreateAndLoginAccessEngine()))
            {
            //reload a managed struct
            FailIfNecessary(person2.Get(person.GetPersonId()));

            string strValue = null, strKey = null, strValue2 = null;

            //now check it 
            var dict = CreateDictionaryOf80AdditionalFieldsAndValues();

            //iterate over the dictionary 
            foreach (KeyValuePair<string, string> keyValuePair in dict)
            {
                strValue2 = null;
                strValue = null;

                string strValueFromDict = keyValuePair.Value;
                string strKeyFromDict = keyValuePair.Key;

                FailIfNecessary( person.GetCustomFieldValue(strKeyFromDict, out strValue));
                FailIfNecessary( person2.GetCustomFieldValue(strKeyFromDict, out strValue2));
                // Each field must match in three places: the in-memory person, the reloaded copy,
                // and the dictionary string, for example GenAdd_TEXT_Field_01 must be "9"
                // everywhere.
                Assert.IsTrue(strValue == strValue2);
                Assert.IsTrue(strValue == strValueFromDict);
            }
        }
        }
         
        /// <summary>
        /// Resets the same 80 names that CreateDictionaryOf80AdditionalFieldsAndValues creates,
        /// then saves them with one Update; if the name lists differ, some fields stay set.
        /// </summary>
        public void UpdateManagedPersonAndResetValuesFor80AdditionalFields(ACEPersons person)
        {
            //Resetting the first day
            string[] newFirstDayDynCustomFields = new string[]
            {                
                "MyAdditionalField1",
                "MyAdditionalField2",
                "Der Seebär",
                "Datumfeld",
                "Uhrzeitfeld",
                "Datum+Uhrzeitfeld",
                "Auswahllistenfeld",
                "Zahlenfeld"                
            };

            for (int i = 0; i < newFirstDayDynCustomFields.Length; ++i)
            {
                String aField = newFirstDayDynCustomFields[i];
                FailIfNecessary(person.ResetCustomFieldValue(aField));
            }

            //Resetting the generated fields
            string[] types = new string[] {"TEXT", "BOOL", "TIME", "DATE", "DATETIME", "CHOICE"};
            // Builds the generated names the same way as the dictionary: 6 types times 12 indexes,
            // with the index padded to two digits.
            for (int i = 0; i < types.Length; ++i)
            {
                String aType = types[i];
                for (int j = 1; j <= 12; j++)
                {
                    String aField = String.Format("GenAdd_{0}_Field_{1:00}", aType, j);
                    FailIfNecessary(person.ResetCustomFieldValue(aField));
                }
            }

            //Update 
            FailIfNecessary(person.Update());
        }

        /// <summary>
        /// Maps 80 field names to the strings "1" to "80" in a fixed order, so a value shows where
        /// its field sits in the list.
        /// </summary>
        public Dictionary<string, string> CreateDictionaryOf80AdditionalFieldsAndValues()
        {
            var dict = new Dictionary<string, string>();            
            string[] firstDayDynCustomFields = new string[] 
            {                
                "MyAdditionalField1",
                "MyAdditionalField2",
                "Der Seebär",
                "Datumfeld",
                "Uhrzeitfeld",
                "Datum+Uhrzeitfeld",
                "Auswahllistenfeld",
                "Zahlenfeld"
            };
            // iCounter is shared by both loops, so numbering goes on after the fixed fields: the 8
            // fixed names get "1" to "8", and GenAdd_TEXT_Field_01 gets "9".
            int iCounter = 1;
            for (int i = 0; i < firstDayDynCustomFields.Length; ++i, ++iCounter)
            {
                string aField = firstDayDynCustomFields[i];
                // The indexer overwrites duplicate keys, so a repeated field name would leave
                // fewer than 80 entries without raising an error.
                dict[aField] = iCounter.ToString();
            }

            //Now the generated fields
            string[] types = new string[] {"TEXT", "BOOL", "TIME", "DATE", "DATETIME", "CHOICE"};
            for (int i = 0; i < types.Length; ++i)
            {
                String aType = types[i];
                // iCounter goes up once for each generated field: GenAdd_BOOL_Field_01 gets 9 + 12
                // = "21", and GenAdd_CHOICE_Field_12 gets the last value, "80".
                for (int j = 1; j <= 12; j++, ++iCounter)
                {
                    // The {1:00} format pads j to two digits, so j = 1 gives GenAdd_TEXT_Field_01
                    // and j = 12 gives GenAdd_TEXT_Field_12.
                    String aField = String.Format("GenAdd_{0}_Field_{1:00}", aType, j);
                    dict[aField] = iCounter.ToString();
                }
            }

            return dict;
        }

        #endregion
    }
}
