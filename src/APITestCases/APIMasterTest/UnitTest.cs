using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using W32_ACEInterface;


#pragma warning disable 

namespace APIMasterTest
{
    /// <summary>
    /// Zusammenfassungsbeschreibung für UnitTest
    /// </summary>
    [TestClass]
    public class UnitTest : ACEAPITest
    {
        /// <summary>
        /// Add stores MARRIED, then two Updates store WIDOWED and then DIVORCED. Each step is read
        /// back through the second object.
        /// </summary>
        [TestMethod]
        public void PersonsManagedMaritalState()
        {
            // The second object shares the engine and is used only for reading, so the stored
            // state is compared with the values that were set rather than with itself.
            using (ACEPersons persSet = new ACEPersons(CreateAndLoginAccessEngine()), persChangeSet = new ACEPersons(persSet.GetAccessEngine()))
            {
                persSet.LASTNAME = "API Test managed MARITALSTATE";
                persSet.MARITALSTATUS = ACEMaritalStateT.MS_MARRIED;
                FailIfNecessary(persSet.Add());
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (persChangeSet.MARITALSTATUS != ACEMaritalStateT.MS_MARRIED)
                    FailWithErrorText("AddPerson:MARITALSTATUS different");
                persSet.MARITALSTATUS = ACEMaritalStateT.MS_WIDOWED;
                // The return code of Update is not checked here. Only the read-back below shows
                // whether the change arrived.
                persSet.Update();
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (persChangeSet.MARITALSTATUS != ACEMaritalStateT.MS_WIDOWED)
                    FailWithErrorText("UpdatePerson:MARITALSTATUS different");
                // The read-back value must also match the writing object, so both sides agree
                // after the Update.
                if (persChangeSet.MARITALSTATUS != persSet.MARITALSTATUS)
                    FailWithErrorText("UpdatePerson:MARITALSTATUS different");
                 persSet.MARITALSTATUS = ACEMaritalStateT.MS_DIVORCED;
                 persSet.Update();
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (persSet.MARITALSTATUS != persChangeSet.MARITALSTATUS)
                    FailWithErrorText("UpdatePerson:MARITALSTATUS different");
                FailIfNecessary(persSet.Delete());
            }
        }

        [TestMethod]
        public void PersonsManagedPhonePrivate()
        {
            using (ACEPersons persSet = new ACEPersons(CreateAndLoginAccessEngine()), persChangeSet = new ACEPersons(persSet.GetAccessEngine()))
            {
                // The Add value and the Update value differ, so an Update that writes nothing
                // fails the second pair of checks.
                String new_phonePrivate = "0241 12345";
                persSet.LASTNAME = "API managed PHONEPRIVATE";
                persSet.PHONEPRIVATE = new_phonePrivate;
                FailIfNecessary(persSet.Add());
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (persChangeSet.PHONEPRIVATE != persSet.PHONEPRIVATE)
                    FailWithErrorText("AddPerson:PHONEPRIVATE different");
                // The stored value is checked against the literal as well as against the object,
                // so a change to the object itself is also caught.
                if (persChangeSet.PHONEPRIVATE != new_phonePrivate)
                    FailWithErrorText("AddPerson:PHONEPRIVATE different");
                String phonePrivate = "0241 67890";
                persSet.PHONEPRIVATE = phonePrivate;
                persSet.Update();
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (persChangeSet.PHONEPRIVATE != persSet.PHONEPRIVATE)
                    FailWithErrorText("UpdatePerson:PHONEPRIVATE different");
                if (persChangeSet.PHONEPRIVATE != phonePrivate)
                    FailWithErrorText("UpdatePerson:PHONEPRIVATE different");

                FailIfNecessary(persSet.Delete());
            }
        }

        /// <summary>
        /// Add keeps the default PERMOPEN. Updates then set it to true and back to false, and each
        /// state is read back.
        /// </summary>
        [TestMethod]
        public void PersonsManagedTestPermopen()
        {
            using (ACEPersons persSet = new ACEPersons(CreateAndLoginAccessEngine()), persChangeSet = new ACEPersons(persSet.GetAccessEngine()))
            {
                SetLastName(persSet);

                //permopen
                //de
                //Der Schalter übersteuert bei den Personen die Regeln der Personenklasse.
                //en
                //This parameter overwrites rules for the personclass and will activate this person.
                FailIfNecessary(persSet.Add());
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (persSet.PERMOPEN.Value() != persChangeSet.PERMOPEN.Value())
                    FailWithErrorText("AddPerson:Permopen different");

                // The flag is changed through SetValue on the PERMOPEN object, not by assigning a
                // value, before Update writes it.
                persSet.PERMOPEN.SetValue(true);
                persSet.Update();
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (persSet.PERMOPEN.Value() != persChangeSet.PERMOPEN.Value())
                    FailWithErrorText("UpdatePerson:Permopen different");

                persSet.PERMOPEN.SetValue(false);
                persSet.Update();
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (persSet.PERMOPEN.Value() != persChangeSet.PERMOPEN.Value())
                    FailWithErrorText("UpdatePerson:Permopen different");

                FailIfNecessary(persSet.Delete());
            }
        }

        /// <summary>
        /// The flag is true on Add and false on Update, so both stored states are covered.
        /// </summary>
        [TestMethod]
        public void PersonsManagedTestRemoteCtrl1()
        {
            using (ACEPersons persSet = new ACEPersons(CreateAndLoginAccessEngine()), persChangeSet = new ACEPersons(persSet.GetAccessEngine()))
            {
                SetLastName(persSet);
                //de
                //Remote Steuerung 1 - Personen mit diesem Merkmal werden am Terminal - über das Kommando AT_DPM_TIME bzw. AT_DPM_STATE einmalig ein- oder ausgebucht.
                //en
                //Remote Control 1 enables booking of persons with this attribute via commands AT_DPM_TIME resp. AT_DPM_STATE.
                persSet.REMOTECTRL1.SetValue(true);
                FailIfNecessary(persSet.Add());
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (persSet.REMOTECTRL1.Value() != persChangeSet.REMOTECTRL1.Value())
                    FailWithErrorText("AddPerson:RemoteCtrl1 different");

                persSet.REMOTECTRL1.SetValue(false);
                FailIfNecessary(persSet.Update());
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (persSet.REMOTECTRL1.Value() != persChangeSet.REMOTECTRL1.Value())
                    FailWithErrorText("UpdatePerson:RemoteCtrl1 different");

                FailIfNecessary(persSet.Delete());
            }
        }

        /// <summary>
        /// The same pattern as for RemoteCtrl1: true on Add, false on Update.
        /// </summary>
        [TestMethod]
        public void PersonsManagedTestRemoteCtrl2()
        {
            using (ACEPersons persSet = new ACEPersons(CreateAndLoginAccessEngine()), persChangeSet = new ACEPersons(persSet.GetAccessEngine()))
            {
                SetLastName(persSet);
                //de
                //Remote Steuerung 2 - Wer dieses Merkmal aktiviert hat, kann am Bedienterminal nach Bedienung des Hardware Trigger (Funktionstastt) verbucht / online zugebucht werden. Im Fehlerfall (Person nicht gefunden masortAnmelden) erfolgt auch eine rote Reject-Meldung am AR (falls vorhanden).
                //en
                //Remote Control 2 - attribute allows booking on terminal after using the function key to trigger the online-booking feature. In case of error such as 'person not found', the AR-device will reject the event and flash red.
                persSet.REMOTECTRL2.SetValue(true);
                FailIfNecessary(persSet.Add());
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (persSet.REMOTECTRL2.Value() != persChangeSet.REMOTECTRL2.Value())
                    FailWithErrorText("AddPerson:RemoteCtrl2 different");

                persSet.REMOTECTRL2.SetValue(false);
                FailIfNecessary(persSet.Update());
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (persSet.REMOTECTRL2.Value() != persChangeSet.REMOTECTRL2.Value())
                    FailWithErrorText("UpdatePerson:RemoteCtrl2 different");

                FailIfNecessary(persSet.Delete());
            }
        }

        /// <summary>
        /// Add stores the default identification mode. The Update then switches it to TEXTUAL.
        /// </summary>
        [TestMethod]
        public void PersonsManagedTestIdentificationmode()
        {
            using (ACEPersons persSet = new ACEPersons(CreateAndLoginAccessEngine()), persChangeSet = new ACEPersons(persSet.GetAccessEngine()))
            {
                SetLastName(persSet);
                //identificationmode
                //de
                //IDENTIFICATIONMODE - definiert den Identifikationsmodus der Personen der Personenklasse.
                //en
                //IDENTIFICATIONMODE - defines the identification mode of persons of the personclass
                //
                //IDENTIFICATIONMODE_BASECLASS = 0  - Abhängig von der Basisklasse PD_CCTV_TERMINAL, PD_ENROLLMENT und PD_IRIS_TERMINAL ist entweder Ident NONE, TEXTUAL, VISUAL oder IRIS vorbelegt.
                //In der PD_CCTV_TERMINAL wird NONE, in der PD_ENROLLMENT VISUAL und im PD_IRIS_TERMINAL wird IRIS vorbelegt.

                //IDENTIFICATIONMODE_NONE = 1 - Keine Identifizierung - Bei der Verbuchung erfolgt keinerlei Identifizierung der verbuchenden Person. Die Verbuchung wird ohne Prüfarten und sonstige Abhängigkeiten komplett und unmittelbar in die ACE-Datenbank übernommen.
                //Fotos werden grundsätzlich nicht gesichert.

                //IDENTIFICATIONMODE_TEXTUAL = 2 - Bei der Verbuchung wird eine persönliche Tastatureingabe (PIN) der verbuchenden Person erzwungen und mit der in der Query hinterlegten PIN für diese Person verglichen. Die Verbuchung erfolgt nur im positiven Fall, ansonsten wird vorher die Benennung einer Ausweichdatenhaltung ausgelöst. Dort automatisch hinterlegte und evtl. bereits manuell nachgereichte Verbuchungen zu Personen dieser Personenklasse werden danach ungeprüft in die Query eingelesen.
                //Fotos werden auch bei der Ausweichdatenhaltung grundsätzlich nicht gesichert.

                //IDENTIFICATIONMODE_VISUAL = 3 - Bei der Verbuchung wird ein Foto erzeugt. Dieses Foto wird mit allen im Personenbestand der Query hinterlegten Fotos von Personen dieser Personenklasse verglichen, die mit einer der aktuellen Ausweisnummer (Chipkarte, Fingerbiometrie, PIN-Code) einer Person übereinstimmen. Der DP-Anwender kann den oder die zu verantwortenden Personen auswählen, ihm wird außerdem das jeweilige Foto im Personenbestand angezeigt, sowie das gerade aufgenommene Foto. Es wird dringend empfohlen, dass der Anwender SIMRA gegen das tatsächliche Einlasspersonal so zu trainieren, dass dieses möglichst wenig manuelle Entscheidungen treffen muss. Die Verbuchung erfolgt nur im positiven Fall, ansonsten wird vorher die Benennung einer Ausweichdatenhaltung ausgelöst. Dort automatisch hinterlegte und evtl. bereits manuell nachgereichte Verbuchungen zu Personen dieser Personenklasse werden danach ungeprüft in die Query eingelesen.

                //IDENTIFICATIONMODE_FACILITY_AND_CARD = 1003 - Abhängig von der Basisklasse wird in den PD_CCTV_TERMINAL, PD_ENROLLMENT und PD_IRIS_TERMINAL auf IDENTIFICATIONMODE_VISUAL gesetzt.
                //IDENTIFICATIONMODE_VOUCHERING = 1004 - Identifikation über Gutscheincodes für ACE Self. Außerhalb von Gutscheinen nutzlos.
                //IDENTIFICATIONMODE_GUARD_TOUR = 1005 - Modus für Kontrollrundengeräte.
                //
                //Es wird jeweils in der Personenklassen-Tabelle (PERSCLASSES) je Personenklasse gesetzt.
                FailIfNecessary(persSet.Add());
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (persSet.IDENTIFICATIONMODE != persChangeSet.IDENTIFICATIONMODE)
                    FailWithErrorText("AddPerson:IdentificationCode different");

                persSet.IDENTIFICATIONMODE = ACEPersonIdentModeT.IDENTIFICATIONMODE_TEXTUAL;
                // HEIGHT is changed in the same Update but is not checked. Only the identification
                // mode is compared.
                persSet.HEIGHT = 180;
                FailIfNecessary(persSet.Update());
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (persSet.IDENTIFICATIONMODE != persChangeSet.IDENTIFICATIONMODE)
                    FailWithErrorText("UpdatePerson:IdentificationCode different");

                FailIfNecessary(persSet.Delete());
            }
        }

        [TestMethod]
        public void PersonsManagedDateLastcard()
        {
            using (ACEPersons persSet = new ACEPersons(CreateAndLoginAccessEngine()), persChangeSet = new ACEPersons(persSet.GetAccessEngine()))
            {
                // The time includes seconds, so the stored value must keep precision down to the
                // second to compare equal.
                DateTime dateLastCard = new DateTime(2018, 12, 1, 9, 19, 29);
                persSet.LASTNAME = "Person API MANAGED dateTime";
                persSet.DATELASTCARD = dateLastCard;
                FailIfNecessary(persSet.Add());
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                // Object.Equals compares the boxed values, so a null read-back counts as a
                // difference.
                if (!Object.Equals(persChangeSet.DATELASTCARD, dateLastCard) || !Object.Equals(persSet.DATELASTCARD, dateLastCard))
                    FailWithErrorText("AddPerson MANAGED:dateLastCard different");

                // The year is moved forward to 2019-12-01 09:19:29 so that the Update has to
                // change the stored value.
                dateLastCard = dateLastCard.AddYears(1);
                persSet.DATELASTCARD = dateLastCard;
                persSet.Update();
                FailIfNecessary(persChangeSet.Get(persSet.GetPersonId()));
                if (!Object.Equals(persChangeSet.DATELASTCARD, dateLastCard) || !Object.Equals(persSet.DATELASTCARD, dateLastCard))
                    FailWithErrorText("UpdatePerson MANAGED:dateLastCard different");
                FailIfNecessary(persSet.Delete());
            }
        }
        
        /// <summary>
        /// The first card is added with only a number and code data, and whatever code settings it
        /// then has must round-trip unchanged. The second card gets explicit code settings. Both
        /// cards are attached to one person, and the second card is then updated.
        /// </summary>
        [TestMethod]
        public void PersonsManagedTestCardCodeVar()
        {
            using (ACEPersons persSet = new ACEPersons(CreateAndLoginAccessEngine()))
            using (ACECards cardSet = new ACECards(persSet.GetAccessEngine()),
                cardDefSet = new ACECards(persSet.GetAccessEngine()))
            using (ACEPersons persCheckSet = new ACEPersons(persSet.GetAccessEngine()))
            using (ACECards cardCheckSet = new ACECards(persSet.GetAccessEngine()))
            {
                // The card number and code data must differ from the second card's values below.
                cardDefSet.CARDNO = "12345999";
                cardDefSet.CODEDATA = "12345999";
                FailIfNecessary(cardDefSet.Add());
                FailIfNecessary(cardCheckSet.Get(cardDefSet.GetCardId()));
                if (cardCheckSet.CODETYPE != cardDefSet.CODETYPE)
                    FailWithErrorText("cardDB.CODETYPE and cardDef.CODETYPE different");
                if (cardCheckSet.CODELEN != cardDefSet.CODELEN)
                    FailWithErrorText("cardDB.CODELEN and cardDef.CODELEN different");
                if (cardCheckSet.CODEVAR != cardDefSet.CODEVAR)
                    FailWithErrorText("cardDB.CODEVAR and cardDef.CODEVAR different");
                if (cardCheckSet.CODELEN2 != cardDefSet.CODELEN2)
                    FailWithErrorText("cardDB.CODELEN and cardDef.CODELEN different");
                if (cardCheckSet.CODEVAR2 != cardDefSet.CODEVAR2)
                    FailWithErrorText("cardDB.CODEVAR and cardDef.CODEVAR different");

                SetLastName(persSet);
                FailIfNecessary(persSet.Add());

                cardSet.CARDNO = "12349999";
                cardSet.CODEDATA = "12349999";
                cardSet.CODELEN = 11;
                cardSet.CODELEN2 = 22;
                cardSet.CODEVAR = ACECardVariationT.CODEVAR_REVERSE_4;
                cardSet.CODEVAR2 = ACECardVariationT.CODEVAR_REVERSE_2;
                cardSet.CODETYPE = ACECardTypeT.CODETYPE_MIFARE;
                FailIfNecessary(cardSet.Add());
                FailIfNecessary(persSet.AddCard(cardSet.GetCardId()));
                // One person can hold more than one card. Both cards are attached here.
                FailIfNecessary(persSet.AddCard(cardDefSet.GetCardId()));

                FailIfNecessary(persCheckSet.Get(persSet.GetPersonId()));
                FailIfNecessary(cardCheckSet.Get(cardSet.GetCardId()));

                String newPid = persSet.GetPersonId();
                // After AddCard, the stored card must point to the person that was added.
                if (cardCheckSet.PERSID != newPid)
                    FailWithErrorText("card.personid and person.getPetsonId different");
                if (cardCheckSet.CODETYPE != cardSet.CODETYPE)
                    FailWithErrorText("cardDB.CODETYPE and card.CODETYPE different");
                if (cardCheckSet.CODELEN != cardSet.CODELEN)
                    FailWithErrorText("cardDB.CODELEN and card.CODELEN different");
                if (cardCheckSet.CODEVAR != cardSet.CODEVAR)
                    FailWithErrorText("cardDB.CODEVAR and card.CODEVAR different");
                if (cardCheckSet.CODELEN2 != cardSet.CODELEN2)
                    FailWithErrorText("cardDB.CODELEN and card.CODELEN different");
                if (cardCheckSet.CODEVAR2 != cardSet.CODEVAR2)
                    FailWithErrorText("cardDB.CODEVAR and card.CODEVAR different");

                // The card is read again before it is changed, so the Update starts from the
                // stored state.
                FailIfNecessary(cardSet.Get(cardSet.GetCardId()));

                cardSet.CODELEN = 19;
                cardSet.CODELEN2 = 29;
                cardSet.CODETYPE = ACECardTypeT.CODETYPE_DATAMATRIX;
                cardSet.CODEVAR = ACECardVariationT.CODEVAR_REVERSE_2;
                cardSet.CODEVAR2 = ACECardVariationT.CODEVAR_NORMAL;
                FailIfNecessary(cardSet.Update());
                FailIfNecessary(cardCheckSet.Get(cardSet.GetCardId()));
                if (cardCheckSet.CODETYPE != cardSet.CODETYPE)
                    FailWithErrorText("cardDB.CODETYPE and card.CODETYPE different");
                if (cardCheckSet.CODELEN != cardSet.CODELEN)
                    FailWithErrorText("cardDB.CODELEN and card.CODELEN different");
                if (cardCheckSet.CODEVAR != cardSet.CODEVAR)
                    FailWithErrorText("cardDB.CODEVAR and card.CODEVAR different");
                if (cardCheckSet.CODELEN2 != cardSet.CODELEN2)
                    FailWithErrorText("cardDB.CODELEN and card.CODELEN different");
                if (cardCheckSet.CODEVAR2 != cardSet.CODEVAR2)
                    FailWithErrorText("cardDB.CODEVAR and card.CODEVAR different");

                // The cards are detached first, then both cards are deleted, then the person.
                FailIfNecessary(persSet.RemoveAllCards());
                FailIfNecessary(cardSet.Delete());
                FailIfNecessary(cardDefSet.Delete());
                FailIfNecessary(persSet.Delete());
            }
        }

        /// <summary>
        /// Fills every visitor field. Text fields get their own name, plus "-U" on the update pass,
        /// so every text value changes between the two passes. Date-times are offsets from a base
        /// time. On the first pass, ARRIVALDATE is 2019-01-15 10:30, ARRIVALEXPECTED is the 16th,
        /// AUTHFROM the 17th, AUTHUNTIL the 18th, DATELASTCARD the 19th, DEPARTDATE the 20th and
        /// DEPARTEXPECTED the 21st. The update pass uses the same days in 2020.
        /// </summary>
        public void visitorManagedFillAllFields(ACEVisitors vis, bool visUpdate)
        {
            DateTime baseTime = new DateTime(2019, 1, 15, 10, 30, 00);
            ACEDateT aceDate = new ACEDateT();
            // Set takes day, month, year. The same date object is assigned to DATEOFBIRTH,
            // FIRSTREGISTRATION and IDVALIDUNTIL on both passes, so those three fields do not
            // change on update.
            aceDate.Set(24, 12, 1991);
            String update = "";
            if (visUpdate) {
                update = "-U";
                baseTime = baseTime.AddYears(1);
            }
            vis.ACTIVITY = "ACTIVITY" + update;

            vis.ADDITIONALLASTNAME = "ADDITIONALLASTNAME" + update;

            vis.ARISTOCRAY = "ARISTOCRAY" + update;

            DateTime arrivalDate = baseTime.AddDays(0);
            vis.ARRIVALDATE = arrivalDate;

            DateTime arrivalExpected = baseTime.AddDays(1);
            vis.ARRIVALEXPECTED = arrivalExpected;

            vis.ATTENDANT = "ATTENDANT" + update;
            //The authfrom date of the person.
            DateTime? AuthFrom = baseTime.AddDays(2);
            vis.AUTHFROM = AuthFrom;

            DateTime? AuthUntil = baseTime.AddDays(3);
            vis.AUTHUNTIL = AuthUntil;

            vis.CENTRALOFFICE = "CENTRALOFFICE" + update;

            vis.CITY = "CITY" + update;

            vis.CITYOFBIRTH = "CITYOFBIRTH" + update;

            vis.COSTCENTRE = "COSTCENTRE" + update;

            vis.COUNTRY = "COUNTRY" + update;

            DateTime dateLastCard = baseTime.AddDays(4);
            vis.DATELASTCARD = dateLastCard;

            vis.DATEOFBIRTH = aceDate;

            DateTime departDate = baseTime.AddDays(5);
            vis.DEPARTDATE = departDate;

            DateTime departExpected = baseTime.AddDays(6);
            vis.DEPARTEXPECTED = departExpected;

            vis.DEPARTMATTEND = "DEPARTMATTEND" + update;

            vis.DEPARTMENT = "DEPARTMENT" + update;
            // This value is overwritten further down. EXTOPENTIME ends up false on the add pass
            // and true on the update pass.
            vis.EXTOPENTIME.SetValue(true);

            vis.EMAIL = "EMAIL" + update;

            vis.FAXOFFICE = "FAXOFFICE" + update;

            vis.FAXPRIVATE = "FAXPRIVATE" + update;

            vis.FIRSTNAME = "FIRSTNAME" + update;

            vis.FIRSTREGISTRATION = aceDate;

            //This only for Admin usage and should can not have been change by any other GUI (ACE.Admin is only the name of the used tool)
            vis.GLOBALLYADMINISTERED.SetValue(visUpdate);
            vis.EXTOPENTIME.SetValue(visUpdate);

            vis.GRADE = "GRADE" + update;

            // HEIGHT, IDENTIFICATIONMODE and IDENTIFIEDBY take different values on each pass, so
            // the update changes all three.
            if (visUpdate)
            {
                //0..360, Is saved as an, Unknown=-1
                vis.HEIGHT = 180;

                //PERSONIDENT_NONE      /**> Keine Identifizierung*/
                //PERSONIDENT_TEXTUAL   /**> Eingabe via Tastatur*/
                //PERSONIDENT_VISUAL    /**> Picture Identifikation*/	
                vis.IDENTIFICATIONMODE = ACEPersonIdentModeT.IDENTIFICATIONMODE_TEXTUAL;


                //ACEVisitorIdentify  from enum definition
                vis.IDENTIFIEDBY = ACEVisitorIdentifyT.VIDENTIFIEDVI_CARD;
            }
            else
            {
                //0..360, Is saved as an, Unknown=-1
                vis.HEIGHT = 190;

                //PERSONIDENT_NONE      /**> Keine Identifizierung*/
                //PERSONIDENT_TEXTUAL   /**> Eingabe via Tastatur*/
                //PERSONIDENT_VISUAL    /**> Picture Identifikation*/	
                vis.IDENTIFICATIONMODE = ACEPersonIdentModeT.IDENTIFICATIONMODE_NONE;

                //ACEVisitorIdentify  from enum definition
                vis.IDENTIFIEDBY = ACEVisitorIdentifyT.VISITOR_PIN;
            }

            vis.IDENTPAPER = "IDENTPAPER" + update;

            vis.IDNUMBER = "IDNUMBER" + update;

            vis.IDVALIDUNTIL = aceDate;

            vis.JOB = "JOB" + update;

            //Lastname of the visitor. Each of the passed fields "Firstname" and "Lastname" must not exceed 30 characters. 
            //Firstname and Lastname must have a number of at least 1 characters. A whitespace will be handled as string character.
            vis.LASTNAME = "Visitor API managed " + update;

            vis.LAYOUT = "LAYOUT" + update;

            vis.LOCATION = "LOCATION" + update;

            vis.MAIDENNAME = "MAIDENNAME" + update;

            //The MARITALSTATUS is saved as an ACEMaritalStateT!, 
            //MS_DIVORCED = 0,MS_MARRIED = 1,MS_SINGLE = 2,MS_WIDOWED = 3,MS_DIVORCED_AND_REMARRIED = 4, MS_WIDOWED_AND_REMARRIED = 5, MS_UNKNOWN = 255
            if (visUpdate)
                vis.MARITALSTATUS = ACEMaritalStateT.MS_MARRIED;
            else
                vis.MARITALSTATUS = ACEMaritalStateT.MS_DIVORCED;

            vis.NATIONALITY = "NATIONALITY" + update;

            vis.NUMBERPLATE = "NUMBERPLATE" + update;

            vis.PASSPORTNO = "PASSPORTNO" + update;

            vis.PERSCODE = "PERSCODE" + update;

            vis.PERSNO = "PERSNO" + update;

            vis.PHONEMOBILE = "PHONEMOBILE" + update;

            vis.PHONEOFFICE = "PHONEOFFICE" + update;

            vis.PHONEOTHER = "PHONEOTHER" + update;

            vis.PHONEPRIVATE = "PHONEPRIVATE" + update;

            vis.REASON = "REASON" + update;

            vis.REASONACTIVITY = "REASONACTIVITY" + update;

            vis.REASONSTAY = "REASONSTAY" + update;

            vis.REMARK = "REMARK" + update;

            vis.REMARKS = "REMARKS" + update;

            //Specifies if this is a research person.
            vis.RESEARCH.SetValue(visUpdate);

            //User fields
            vis.RESERVE1 = "RESERVE1" + update;
            vis.RESERVE2 = "RESERVE2" + update;
            vis.RESERVE3 = "RESERVE3" + update;
            vis.RESERVE4 = "RESERVE4" + update;
            vis.RESERVE5 = "RESERVE5" + update;
            vis.RESERVE6 = "RESERVE6" + update;
            vis.RESERVE7 = "RESERVE7" + update;
            vis.RESERVE8 = "RESERVE8" + update;
            vis.RESERVE9 = "RESERVE9" + update;
            vis.RESERVE10 = "RESERVE10" + update;


            //The Sex is saved as an , GENDER_UNKNOWN = -1,GENDER_MALE = 0,GENDER_FEMALE = 1
            if (visUpdate)
                vis.SEX = ACESexT.GENDER_MALE;
            else
                vis.SEX = ACESexT.GENDER_UNKNOWN;

            //Street/Housenumber Max Length is 30 characters of type string
            vis.STREETHOUSENO = "STREETHOUSENO" + update;

            //The web page URL
            vis.WEBPAGEURL = "WEBPAGEURL" + update;

            vis.ZIPCODE = "ZIPCODE" + update;
        }

        /// <summary>
        /// Takes a snapshot of the source into a second object. Comparing the source with it after
        /// Add or Update shows whether the call changed any field on the source.
        /// </summary>
        public void visitorManagedCopyAllFields(ACEVisitors visSource, ACEVisitors visCopy)
        {
            visCopy.ACTIVITY = visSource.ACTIVITY;

            visCopy.ADDITIONALLASTNAME = visSource.ADDITIONALLASTNAME;

            visCopy.ARISTOCRAY = visSource.ARISTOCRAY;

            visCopy.ARRIVALDATE = visSource.ARRIVALDATE;

            visCopy.ARRIVALEXPECTED = visSource.ARRIVALEXPECTED;

            visCopy.ATTENDANT = visSource.ATTENDANT;
            // ATTENDANTID, CLIENTID, COMPANYID and VISITEDPID are not set by the fill method. They
            // are copied anyway, so whatever the source holds at this point takes part in the
            // comparison.
            visCopy.ATTENDANTID = visSource.ATTENDANTID;
            //The authfrom date of the person.
            visCopy.AUTHFROM = visSource.AUTHFROM;

            visCopy.AUTHUNTIL = visSource.AUTHUNTIL;

            visCopy.CENTRALOFFICE = visSource.CENTRALOFFICE;

            visCopy.CITY = visSource.CITY;

            visCopy.CITYOFBIRTH = visSource.CITYOFBIRTH;
            visCopy.CLIENTID = visSource.CLIENTID;
            visCopy.COMPANYID = visSource.COMPANYID;

            visCopy.COSTCENTRE = visSource.COSTCENTRE;

            visCopy.COUNTRY = visSource.COUNTRY;

            visCopy.DATELASTCARD = visSource.DATELASTCARD;

            // Date fields are copied with Set using day, month and year, not by assigning the
            // ACEDateT. The compare method checks them by the same three parts.
            visCopy.DATEOFBIRTH.Set(visSource.DATEOFBIRTH.m_iDay, visSource.DATEOFBIRTH.m_iMonth, visSource.DATEOFBIRTH.m_iYear);

            visCopy.DEPARTDATE = visSource.DEPARTDATE;

            visCopy.DEPARTEXPECTED = visSource.DEPARTEXPECTED;	

            visCopy.DEPARTMATTEND = visSource.DEPARTMATTEND;

            visCopy.DEPARTMENT = visSource.DEPARTMENT;

            visCopy.EMAIL = visSource.EMAIL;
            visCopy.EXTOPENTIME.SetValue(visSource.EXTOPENTIME.Value());

            visCopy.FAXOFFICE = visSource.FAXOFFICE;

            visCopy.FAXPRIVATE = visSource.FAXPRIVATE;

            visCopy.FIRSTNAME = visSource.FIRSTNAME;

            visCopy.FIRSTREGISTRATION.Set( visSource.FIRSTREGISTRATION.m_iDay, visSource.FIRSTREGISTRATION.m_iMonth, visSource.FIRSTREGISTRATION.m_iYear);

            //This only for Admin usage and should can not have been change by any other GUI (ACE.Admin is only the name of the used tool)
            visCopy.GLOBALLYADMINISTERED.SetValue(visSource.GLOBALLYADMINISTERED.Value());

            visCopy.GRADE = visSource.GRADE;
            //0..360, Is saved as an, Unknown=-1
            visCopy.HEIGHT = visSource.HEIGHT;

            //PERSONIDENT_NONE      /**> Keine Identifizierung*/
            //PERSONIDENT_TEXTUAL   /**> Eingabe via Tastatur*/
            //PERSONIDENT_VISUAL    /**> Picture Identifikation*/	
            visCopy.IDENTIFICATIONMODE = visSource.IDENTIFICATIONMODE;


            //ACEVisitorIdentify  from enum definition
            visCopy.IDENTIFIEDBY = visSource.IDENTIFIEDBY;

            visCopy.IDENTPAPER = visSource.IDENTPAPER;

            visCopy.IDNUMBER = visSource.IDNUMBER;

            visCopy.IDVALIDUNTIL.Set(visSource.IDVALIDUNTIL.m_iDay, visSource.IDVALIDUNTIL.m_iMonth, visSource.IDVALIDUNTIL.m_iYear);

            visCopy.JOB = visSource.JOB;

            //Lastname of the visitor. Each of the passed fields "Firstname" and "Lastname" must not exceed 30 characters. 
            //Firstname and Lastname must have a number of at least 1 characters. A whitespace will be handled as string character.
            visCopy.LASTNAME = visSource.LASTNAME;

            visCopy.LAYOUT = visSource.LAYOUT;

            visCopy.LOCATION = visSource.LOCATION;

            visCopy.MAIDENNAME = visSource.MAIDENNAME;

            //The MARITALSTATUS is saved as an ACEMaritalStateT!, 
            //MS_DIVORCED = 0,MS_MARRIED = 1,MS_SINGLE = 2,MS_WIDOWED = 3,MS_DIVORCED_AND_REMARRIED = 4, MS_WIDOWED_AND_REMARRIED = 5, MS_UNKNOWN = 255
            visCopy.MARITALSTATUS = visSource.MARITALSTATUS;

            visCopy.NATIONALITY = visSource.NATIONALITY;

            visCopy.NUMBERPLATE = visSource.NUMBERPLATE;

            visCopy.PASSPORTNO = visSource.PASSPORTNO;

            visCopy.PERSCODE = visSource.PERSCODE;

            visCopy.PERSNO = visSource.PERSNO;

            visCopy.PHONEMOBILE = visSource.PHONEMOBILE;

            visCopy.PHONEOFFICE = visSource.PHONEOFFICE;

            visCopy.PHONEOTHER = visSource.PHONEOTHER;

            visCopy.PHONEPRIVATE = visSource.PHONEPRIVATE;

            visCopy.REASON = visSource.REASON;

            visCopy.REASONACTIVITY = visSource.REASONACTIVITY;

            visCopy.REASONSTAY = visSource.REASONSTAY;

            visCopy.REMARK = visSource.REMARK;

            visCopy.REMARKS = visSource.REMARKS;

            //Specifies if this is a research person.
            visCopy.RESEARCH.SetValue(visSource.RESEARCH.Value());

            //The Sex is saved as an , GENDER_UNKNOWN = -1,GENDER_MALE = 0,GENDER_FEMALE = 1
            visCopy.SEX = visSource.SEX;

            //Street/Housenumber Max Length is 30 characters of type string
            visCopy.STREETHOUSENO = visSource.STREETHOUSENO;

            //  The visited person Id
            visCopy.VISITEDPID = visSource.VISITEDPID;

            //The web page URL
            visCopy.WEBPAGEURL = visSource.WEBPAGEURL;

            visCopy.ZIPCODE = visSource.ZIPCODE;

        }
        
        /// <summary>
        /// Asserts that every field filled or copied above is equal on both objects, and fails at
        /// the first difference. Date-times are compared with Object.Equals so that null values
        /// compare without an exception.
        /// </summary>
        public void visitorManagedCompareAllFields(ACEVisitors visSource, ACEVisitors visCopy)
        {
            Assert.IsTrue(visCopy.ACTIVITY == visSource.ACTIVITY);

            Assert.IsTrue(visCopy.ADDITIONALLASTNAME == visSource.ADDITIONALLASTNAME);

            Assert.IsTrue(visCopy.ARISTOCRAY == visSource.ARISTOCRAY);

            Assert.IsTrue(Object.Equals(visCopy.ARRIVALDATE, visSource.ARRIVALDATE));

            Assert.IsTrue(Object.Equals(visCopy.ARRIVALEXPECTED, visSource.ARRIVALEXPECTED));
            

            Assert.IsTrue(visCopy.ATTENDANT == visSource.ATTENDANT);
            Assert.IsTrue(visCopy.ATTENDANTID == visSource.ATTENDANTID);
            //The authfrom date of the person.
            Assert.IsTrue(Object.Equals(visCopy.AUTHFROM, visSource.AUTHFROM));

            Assert.IsTrue(Object.Equals(visCopy.AUTHUNTIL, visSource.AUTHUNTIL));
            

            Assert.IsTrue(visCopy.CENTRALOFFICE==visSource.CENTRALOFFICE);

            Assert.IsTrue(visCopy.CITY==visSource.CITY);

            Assert.IsTrue(visCopy.CITYOFBIRTH == visSource.CITYOFBIRTH);

            Assert.IsTrue(visCopy.COSTCENTRE==visSource.COSTCENTRE);

            Assert.IsTrue(visCopy.COUNTRY == visSource.COUNTRY);

            Assert.IsTrue(Object.Equals(visCopy.DATELASTCARD, visSource.DATELASTCARD));
            
            // ACEDateT values are compared by day, month and year.
            ACEDateT dateSource = visSource.DATEOFBIRTH;
            ACEDateT dateCopy = visCopy.DATEOFBIRTH;
            if (dateCopy.m_iDay != dateSource.m_iDay || dateCopy.m_iMonth != dateSource.m_iMonth  ||
                dateCopy.m_iYear != dateSource.m_iYear )
                FailWithErrorText(" DateOfBirth different" );

            Assert.IsTrue(Object.Equals(visCopy.DEPARTDATE, visSource.DEPARTDATE));

            Assert.IsTrue(Object.Equals(visCopy.DEPARTEXPECTED, visSource.DEPARTEXPECTED));

            Assert.IsTrue(visCopy.DEPARTMATTEND == visSource.DEPARTMATTEND);

            Assert.IsTrue(visCopy.DEPARTMENT == visSource.DEPARTMENT);

            Assert.IsTrue(visCopy.EMAIL == visSource.EMAIL);
            Assert.IsTrue(visCopy.EXTOPENTIME.Value() == visSource.EXTOPENTIME.Value());
            Assert.IsTrue(visCopy.FAXOFFICE == visSource.FAXOFFICE);

            Assert.IsTrue(visCopy.FAXPRIVATE == visSource.FAXPRIVATE);

            Assert.IsTrue(visCopy.FIRSTNAME == visSource.FIRSTNAME);

            ACEDateT regCopy = visCopy.FIRSTREGISTRATION;
            ACEDateT regActual = visSource.FIRSTREGISTRATION;
            if (regCopy.m_iDay != regActual.m_iDay || regCopy.m_iMonth != regActual.m_iMonth ||
                regCopy.m_iYear != regActual.m_iYear)
                FailWithErrorText(" FIRSTREGISTRATION different");

            //This only for Admin usage and should can not have been change by any other GUI (ACE.Admin is only the name of the used tool)
            Assert.IsTrue(visCopy.GLOBALLYADMINISTERED.Value() == visSource.GLOBALLYADMINISTERED.Value());

            Assert.IsTrue(visCopy.GRADE == visSource.GRADE);
            //0..360, Is saved as an, Unknown=-1
            Assert.IsTrue(visCopy.HEIGHT == visSource.HEIGHT);

            //PERSONIDENT_NONE      /**> Keine Identifizierung*/
            //PERSONIDENT_TEXTUAL   /**> Eingabe via Tastatur*/
            //PERSONIDENT_VISUAL    /**> Picture Identifikation*/	
            Assert.IsTrue(visCopy.IDENTIFICATIONMODE == visSource.IDENTIFICATIONMODE);


            //ACEVisitorIdentify  from enum definition
            Assert.IsTrue(visCopy.IDENTIFIEDBY == visSource.IDENTIFIEDBY);

            Assert.IsTrue(visCopy.IDENTPAPER == visSource.IDENTPAPER);

            Assert.IsTrue(visCopy.IDNUMBER == visSource.IDNUMBER);

            ACEDateT idValidSource = visSource.IDVALIDUNTIL;
            ACEDateT idValidCopy = visCopy.IDVALIDUNTIL;
            if (idValidCopy.m_iDay != idValidSource.m_iDay || idValidCopy.m_iMonth != idValidSource.m_iMonth ||
                idValidCopy.m_iYear != idValidSource.m_iYear)
                FailWithErrorText(" IDVALIDUNTIL different");

            Assert.IsTrue(visCopy.JOB == visSource.JOB);

            //Lastname of the visitor. Each of the passed fields "Firstname" and "Lastname" must not exceed 30 characters. 
            //Firstname and Lastname must have a number of at least 1 characters. A whitespace will be handled as string character.
            Assert.IsTrue(visCopy.LASTNAME == visSource.LASTNAME);

            Assert.IsTrue(visCopy.LAYOUT == visSource.LAYOUT);

            Assert.IsTrue(visCopy.LOCATION == visSource.LOCATION);

            Assert.IsTrue(visCopy.MAIDENNAME == visSource.MAIDENNAME);

            //The MARITALSTATUS is saved as an ACEMaritalStateT!, 
            //MS_DIVORCED = 0,MS_MARRIED = 1,MS_SINGLE = 2,MS_WIDOWED = 3,MS_DIVORCED_AND_REMARRIED = 4, MS_WIDOWED_AND_REMARRIED = 5, MS_UNKNOWN = 255
            Assert.IsTrue(visCopy.MARITALSTATUS == visSource.MARITALSTATUS);
            
            Assert.IsTrue(visCopy.NATIONALITY == visSource.NATIONALITY);

            Assert.IsTrue(visCopy.NUMBERPLATE == visSource.NUMBERPLATE);

            Assert.IsTrue(visCopy.PASSPORTNO == visSource.PASSPORTNO);

            Assert.IsTrue(visCopy.PERSCODE == visSource.PERSCODE);

            Assert.IsTrue(visCopy.PERSNO == visSource.PERSNO);

            Assert.IsTrue(visCopy.PHONEMOBILE == visSource.PHONEMOBILE);

            Assert.IsTrue(visCopy.PHONEOFFICE == visSource.PHONEOFFICE);

            Assert.IsTrue(visCopy.PHONEOTHER == visSource.PHONEOTHER);

            Assert.IsTrue(visCopy.PHONEPRIVATE == visSource.PHONEPRIVATE);

            Assert.IsTrue(visCopy.REASON == visSource.REASON);

            Assert.IsTrue(visCopy.REASONACTIVITY == visSource.REASONACTIVITY);

            Assert.IsTrue(visCopy.REASONSTAY == visSource.REASONSTAY);

            Assert.IsTrue(visCopy.REMARK == visSource.REMARK);

            Assert.IsTrue(visCopy.REMARKS == visSource.REMARKS);

            //Specifies if this is a research person.
            Assert.IsTrue(visCopy.RESEARCH.Value() == visSource.RESEARCH.Value());

            //The Sex is saved as an , GENDER_UNKNOWN = -1,GENDER_MALE = 0,GENDER_FEMALE = 1
            Assert.IsTrue(visCopy.SEX == visSource.SEX);
            //Street/Housenumber Max Length is 30 characters of type string
            Assert.IsTrue(visCopy.STREETHOUSENO == visSource.STREETHOUSENO);

            //  The visited person Id
            Assert.IsTrue(visCopy.VISITEDPID == visSource.VISITEDPID);

            //The web page URL
            Assert.IsTrue(visCopy.WEBPAGEURL == visSource.WEBPAGEURL);

            Assert.IsTrue(visCopy.ZIPCODE == visSource.ZIPCODE);

        }


        /// <summary>
        /// After Add, the source is compared with the snapshot and then with a freshly read record.
        /// After Update it is compared only with the snapshot. The re-read comes after the class
        /// change below.
        /// </summary>
        [TestMethod]
        public void AddAndUpdateManagedVisitor()
        {
            using (ACEVisitors visSource = new ACEVisitors(CreateAndLoginAccessEngine()), visCopy = new ACEVisitors(visSource.GetAccessEngine()), 
                               visCompare = new ACEVisitors(visSource.GetAccessEngine()))
            {

                //Add Management:
                //#01 Fill in all fields and call add
                //#02 Fill in all fields in a new visitor class an compare values
                //#03 Update the visitor
                //#04 Fill in all fields an compare regression 

                //Add all fields to a visitor Source
                visitorManagedFillAllFields(visSource, false);
                //Copy the fields into an extra structure
                visitorManagedCopyAllFields(visSource, visCopy);
                //Add and compare
                FailIfNecessary(visSource.Add());
                visitorManagedCompareAllFields(visSource, visCopy);
                FailIfNecessary(visCompare.Get(visSource.GetVisitorId()));
                visitorManagedCompareAllFields(visSource, visCompare);

                //Fill in new values
                visitorManagedFillAllFields(visSource, true);
                //Copy the fields into an extra structure
                visitorManagedCopyAllFields(visSource, visCopy);
                //Update and compare
                FailIfNecessary(visSource.Update());
                visitorManagedCompareAllFields(visSource, visCopy);

                using (ACEQuery query = new ACEQuery(visSource.GetAccessEngine()))
                {
                    //First lets find the available persClassIDs
                    query.Select("PERSCLASSID", "PERSCLASSES", "PERSCLASSTYPE ='V' AND ISCUSTOMERCLASS = 1");

                    if (query.FetchNextRow())
                    {
                        ACEColumnValue value = new ACEColumnValue();
                        API_RETURN_CODES_CS res = query.GetRowData("PERSCLASSID", value);
                        // The class is set on the object without an Update. The record read next
                        // is therefore the state before the class change, and the field comparison
                        // does not include the class.
                        FailIfNecessary(visSource.SetPersClassId(value.value));
                    }

                    FailIfNecessary(visCompare.Get(visSource.GetVisitorId()));
                    visitorManagedCompareAllFields(visSource, visCompare);
                    // This Update writes the class change together with the flag before the
                    // visitor is deleted.
                    visSource.EXTOPENTIME.SetValue(true);
                    FailIfNecessary(visSource.Update());
                    FailIfNecessary(visSource.Delete());
                }
            }
        }

        [TestMethod]
        public void AddManagedVisitorWithPHONEPRIVATEField()
        {
            using (ACEVisitors visSource = new ACEVisitors(CreateAndLoginAccessEngine()))
            {
                visSource.LASTNAME = "Visitor API MANAGED with PHONEPRIVATE";
                // The Update value differs from the Add value, so the read-back check below shows
                // that the Update was written.
                visSource.PHONEPRIVATE = "0241 123456789";

                FailIfNecessary(visSource.Add());
                visSource.PHONEPRIVATE = "0241 987654321";
                FailIfNecessary(visSource.Update());

                using (ACEVisitors visCopy = new ACEVisitors(visSource.GetAccessEngine()))
                {
                    FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                    Assert.IsTrue(visSource.PHONEPRIVATE == visCopy.PHONEPRIVATE);
                    FailIfNecessary(visSource.Delete());
                }
            }
        }

        [TestMethod]
        public void VisitorsManagedTestIdentificationmode()
        {
              using (ACEVisitors visSource = new ACEVisitors(CreateAndLoginAccessEngine()), visCopy = new ACEVisitors(visSource.GetAccessEngine()))
              {
                  //identificationmode
                  //de
                  //IDENTIFICATIONMODE - definiert den Identifikationsmodus der Besucher der Besucherklasse.
                  //en
                  //IDENTIFICATIONMODE - defines the identification mode of visitor of the visitorclass
                  //
                  //IDENTIFICATIONMODE_BASECLASS = 0  - Abhängig von der Basisklasse PD_CCTV_TERMINAL, PD_ENROLLMENT und PD_IRIS_TERMINAL ist entweder Ident NONE, TEXTUAL, VISUAL oder IRIS vorbelegt.
                  //In der PD_CCTV_TERMINAL wird NONE, in der PD_ENROLLMENT VISUAL und im PD_IRIS_TERMINAL wird IRIS vorbelegt.

                  //IDENTIFICATIONMODE_NONE = 1 - Keine Identifizierung - Bei der Verbuchung erfolgt keinerlei Identifizierung der verbuchenden Person. Die Verbuchung wird ohne Prüfarten und sonstige Abhängigkeiten komplett und unmittelbar in die ACE-Datenbank übernommen. Fotos werden grundsätzlich nicht gesichert.
                  //IDENTIFICATIONMODE_TEXTUAL = 2 - Bei der Verbuchung wird eine persönliche Tastatureingabe (PIN) des Besuchers erzwungen und mit der in der Query hinterlegten PIN für den Besucher verglichen. Die Verbuchung erfolgt nur im positiven Fall, ansonsten wird vorher die Benennung einer Ausweichdatenhaltung ausgelöst. Dort automatisch hinterlegte und evtl. bereits manuell nachgereichte Verbuchungen zu Besuchern dieser Klasse werden danach ungeprüft in die Query eingelesen. Fotos werden auch bei der Ausweichdatenhaltung grundsätzlich nicht gesichert.
                  //IDENTIFICATIONMODE_VISUAL = 3 - Bei der Verbuchung wird ein Foto erzeugt. Dieses Foto wird mit allen im Personenbestand der Query hinterlegten Fotos von Personen anderer Besucherklassen verglichen, die mit dem Besucherbutton übereinstimmen.Der DP-Anwender kann den oder die zu verantwortenden Personen auswählen, ihm wird außerdem das jeweilige Foto im Personenbestand angezeigt, sowie das gerade aufgenommene Foto. Es wird dringend empfohlen, dass der Anwender SIMRA gegen das tatsächliche Einlasspersonal so zu trainieren, dass dieses möglichst wenig manuelle Entscheidungen treffen muss. Die Verbuchung erfolgt nur im positiven Fall, ansonsten wird vorher die Benennung einer Ausweichdatenhaltung ausgelöst. Dort automatisch hinterlegte und evtl. bereits manuell nachgereichte Verbuchungen zu Personen dieser Besucherklasse werden danach ungeprüft in die Query eingelesen. 
                  //
                  //Es wird jeweils in der Besucherklassen-Tabelle (VISITORCLASSES) je Besucherklasse gesetzt.

                  visSource.LASTNAME = "Visitor API MANAGED with IDENTIFICATIONMODE";
                // BASECLASS on Add and TEXTUAL on Update. Each value is read back through the
                // second object.
                visSource.IDENTIFICATIONMODE = ACEPersonIdentModeT.IDENTIFICATIONMODE_BASECLASS;
                FailIfNecessary(visSource.Add());
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                if (visSource.IDENTIFICATIONMODE != visCopy.IDENTIFICATIONMODE)
                    FailWithErrorText("Add Visitor API MANAGED:IdentificationCode different");

                visSource.IDENTIFICATIONMODE = ACEPersonIdentModeT.IDENTIFICATIONMODE_TEXTUAL;
                FailIfNecessary(visSource.Update());
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                if (visSource.IDENTIFICATIONMODE != visCopy.IDENTIFICATIONMODE)
                    FailWithErrorText("Update Visitor API MANAGED:IdentificationCode different");

                FailIfNecessary(visSource.Delete());
              }
        }

        [TestMethod]
        public void VisitorsManagedTestEXTOPENTIME()
        {
            // The value that Add is expected to store. The Update then has to store false.
            bool testvalue = true;
            using (ACEVisitors visSource = new ACEVisitors(CreateAndLoginAccessEngine()), visCopy = new ACEVisitors(visSource.GetAccessEngine()))
            {
                //Person classes attribute ExtOpentime.
                //ExtOpentime allows  the person to access the device by unlocking big length period  ,
                //like as PERMOPEN possibilities

                visSource.LASTNAME = "Visitor API MANAGED with EXTOPENTIME";
                visSource.EXTOPENTIME.SetValue(true);
                FailIfNecessary(visSource.Add());
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                if (testvalue != visCopy.EXTOPENTIME.Value())
                    FailWithErrorText("Add Visitor API MANAGED:EXTOPENTIME different");

                visSource.EXTOPENTIME.SetValue(false);

                FailIfNecessary(visSource.Update());
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                if (visCopy.EXTOPENTIME.Value())
                    FailWithErrorText("Update Visitor API MANAGED:EXTOPENTIME different");

                FailIfNecessary(visSource.Delete());
            }
        }

        /// <summary>
        /// REMARK and REMARKS are separate fields. Each one is checked against its own literal as
        /// well as against the copy, so a swap between the two fails.
        /// </summary>
        [TestMethod]
        public void VisitorsManagedTestRemarks()
        {
            using (ACEVisitors visSource = new ACEVisitors(CreateAndLoginAccessEngine()), visCopy = new ACEVisitors(visSource.GetAccessEngine()))
            {
                String remark, remarks, updRemark, updRemarks;
                remark = "remark for visitor";
                remarks = "remarks with s for visitor";
                visSource.LASTNAME = "Visitor API MANAGED with remark and remarks";
                visSource.REMARK = remark;
                visSource.REMARKS = remarks;
                FailIfNecessary(visSource.Add());
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                if (visSource.REMARK != visCopy.REMARK || visSource.REMARK != remark || visCopy.REMARK != remark)
                    FailWithErrorText("Add Visitor API MANAGED:remark different");
                if (visSource.REMARKS != visCopy.REMARKS || visSource.REMARKS != remarks || visCopy.REMARKS != remarks)
                    FailWithErrorText("Add Visitor API MANAGED:remarks different");

                updRemark = "update remark for visitor";
                updRemarks = "update remarks with s for visitor";
                visSource.REMARK = updRemark;
                visSource.REMARKS = updRemarks;
                FailIfNecessary(visSource.Update());
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                if (visSource.REMARK != visCopy.REMARK || visSource.REMARK != updRemark || visCopy.REMARK != updRemark)
                    FailWithErrorText("Update Visitor API MANAGED:remark different");
                if (visSource.REMARKS != visCopy.REMARKS || visSource.REMARKS != updRemarks || visCopy.REMARKS != updRemarks)
                    FailWithErrorText("Update Visitor API MANAGED:remarks different");

                FailIfNecessary(visSource.Delete());
            }
        }

        [TestMethod]
        public void VisitorsManagedMaritalState()
        {
            using (ACEVisitors visSource = new ACEVisitors(CreateAndLoginAccessEngine()), visCopy = new ACEVisitors(visSource.GetAccessEngine()))
            {
                visSource.LASTNAME = "Visitor API MANAGED maritalstate";
                visSource.MARITALSTATUS = ACEMaritalStateT.MS_MARRIED;
                FailIfNecessary(visSource.Add());
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                if (visCopy.MARITALSTATUS != ACEMaritalStateT.MS_MARRIED)
                    FailWithErrorText("AddVisitor MANAGED:MARITALSTATUS different");
                visSource.MARITALSTATUS = ACEMaritalStateT.MS_WIDOWED;
                visSource.Update();
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                if (visCopy.MARITALSTATUS != ACEMaritalStateT.MS_WIDOWED)
                    FailWithErrorText("UpdateVisitor MANAGED:MARITALSTATUS different");
                if (visCopy.MARITALSTATUS != visSource.MARITALSTATUS)
                    FailWithErrorText("UpdateVisitor MANAGED:MARITALSTATUS different");
                visSource.MARITALSTATUS = ACEMaritalStateT.MS_DIVORCED;
                visSource.Update();
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                if (visSource.MARITALSTATUS != visCopy.MARITALSTATUS)
                    FailWithErrorText("UpdateVisitor MANAGED:MARITALSTATUS different");
                FailIfNecessary(visSource.Delete());
            }
        }

        [TestMethod]
        public void VisitorsManagedDateTime()
        {
            using (ACEVisitors visSource = new ACEVisitors(CreateAndLoginAccessEngine()), visCopy = new ACEVisitors(visSource.GetAccessEngine()))
            {
                // DEPARTEXPECTED falls before ARRIVALDATE. Add is expected to accept this order.
                DateTime arrivalExpected = new DateTime(2018, 10, 1, 13, 33, 0);
                DateTime arrivalDate = new DateTime(2018, 10, 2, 14, 44, 0);
                DateTime departExpected = new DateTime(2018, 10, 1, 15, 55, 0);
                DateTime departDate = new DateTime(2018, 10, 14, 15, 22, 0);
                DateTime dateLastCard = new DateTime(2018, 12, 1, 9, 19, 0);
                visSource.LASTNAME = "Visitor API MANAGED dateTime";

                visSource.ARRIVALEXPECTED = arrivalExpected;
                visSource.ARRIVALDATE = arrivalDate;
                visSource.DEPARTEXPECTED = departExpected;
                visSource.DEPARTDATE = departDate;
                visSource.DATELASTCARD = dateLastCard;
                FailIfNecessary(visSource.Add());
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                if (!Object.Equals(visCopy.ARRIVALEXPECTED, arrivalExpected) || !Object.Equals(visSource.ARRIVALEXPECTED, arrivalExpected))
                    FailWithErrorText("AddVisitor MANAGED:arrivalExpected different");
                if (!Object.Equals(visCopy.ARRIVALDATE, arrivalDate) || !Object.Equals(visSource.ARRIVALDATE, arrivalDate))
                    FailWithErrorText("AddVisitor MANAGED:arrivalDate different");

                if (!Object.Equals(visCopy.DEPARTEXPECTED, departExpected) || !Object.Equals(visSource.DEPARTEXPECTED, departExpected))
                    FailWithErrorText("AddVisitor MANAGED:departExpected different");

                if (!Object.Equals(visCopy.DEPARTDATE, departDate) || !Object.Equals(visSource.DEPARTDATE, departDate))
                    FailWithErrorText("AddVisitor MANAGED:departDate different");

                if (!Object.Equals(visCopy.DATELASTCARD, dateLastCard) || !Object.Equals(visSource.DATELASTCARD, dateLastCard))
                    FailWithErrorText("AddVisitor MANAGED:dateLastCard different");

                // The shifts give ARRIVALEXPECTED 2018-10-11 13:33, ARRIVALDATE 2018-11-02 14:44,
                // DEPARTEXPECTED 2018-10-11 15:55, DEPARTDATE 2018-11-14 15:22 and DATELASTCARD
                // 2019-12-01 09:19. Every stored value has to change.
                arrivalExpected = arrivalExpected.AddDays(10);
                arrivalDate = arrivalDate.AddMonths(1);
                departExpected = departExpected.AddDays(10);
                departDate = departDate.AddMonths(1);
                dateLastCard = dateLastCard.AddYears(1);

                visSource.ARRIVALEXPECTED = arrivalExpected;
                visSource.ARRIVALDATE = arrivalDate;
                visSource.DEPARTEXPECTED = departExpected;
                visSource.DEPARTDATE = departDate;
                visSource.DATELASTCARD = dateLastCard;
                visSource.Update();
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                if (!Object.Equals(visCopy.ARRIVALEXPECTED, arrivalExpected) || !Object.Equals(visSource.ARRIVALEXPECTED, arrivalExpected))
                    FailWithErrorText("UpdateVisitor MANAGED:arrivalExpected different");
                if (!Object.Equals(visCopy.ARRIVALDATE, arrivalDate) || !Object.Equals(visSource.ARRIVALDATE, arrivalDate))
                    FailWithErrorText("UpdateVisitor MANAGED:arrivalDate different");

                if (!Object.Equals(visCopy.DEPARTEXPECTED, departExpected) || !Object.Equals(visSource.DEPARTEXPECTED, departExpected))
                    FailWithErrorText("UpdateVisitor MANAGED:departExpected different");

                if (!Object.Equals(visCopy.DEPARTDATE, departDate) || !Object.Equals(visSource.DEPARTDATE, departDate))
                    FailWithErrorText("UpdateVisitor MANAGED:departDate different");

                if (!Object.Equals(visCopy.DATELASTCARD, dateLastCard) || !Object.Equals(visSource.DATELASTCARD, dateLastCard))
                    FailWithErrorText("UpdateVisitor MANAGED:dateLastCard different");

                FailIfNecessary(visSource.Delete());
            }
        }

        [TestMethod]
        public void VisitorsManagedAuthFromUntil()
        {
            using (ACEVisitors visSource = new ACEVisitors(CreateAndLoginAccessEngine()), visCopy = new ACEVisitors(visSource.GetAccessEngine()))
            {
                DateTime authfrom = new DateTime(2018, 10, 1, 13, 33, 0);
                DateTime authuntil = new DateTime(2018, 10, 2, 14, 44, 0);
                visSource.LASTNAME = "Visitor API MANAGED authFrom-Until";
                visSource.AUTHFROM = authfrom;
                visSource.AUTHUNTIL = authuntil;
                FailIfNecessary(visSource.Add());
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                if (!Object.Equals(visCopy.AUTHFROM, authfrom) || !Object.Equals(visSource.AUTHFROM, authfrom))
                    FailWithErrorText("AddVisitor MANAGED:authFrom different");
                if (!Object.Equals(visCopy.AUTHUNTIL, authuntil) || !Object.Equals(visSource.AUTHUNTIL, authuntil))
                    FailWithErrorText("AddVisitor MANAGED:authUntil different");

                // AUTHFROM becomes 2019-01-01 13:33 and AUTHUNTIL 2019-04-02 14:44, so AUTHFROM
                // stays earlier than AUTHUNTIL.
                authfrom = authfrom.AddMonths(3);
                authuntil = authuntil.AddMonths(6);
                visSource.AUTHFROM = authfrom;
                visSource.AUTHUNTIL = authuntil;
                visSource.Update();
                FailIfNecessary(visCopy.Get(visSource.GetVisitorId()));
                if (!Object.Equals(visCopy.AUTHFROM, authfrom) || !Object.Equals(visSource.AUTHFROM, authfrom))
                    FailWithErrorText("UpdateVisitor MANAGED:authFrom different");
                if (!Object.Equals(visCopy.AUTHUNTIL, authuntil) || !Object.Equals(visSource.AUTHUNTIL, authuntil))
                    FailWithErrorText("UpdateVisitor MANAGED:authUntil different");

                FailIfNecessary(visSource.Delete());
            }
        }

        [TestMethod]
        public void AddAuthorizations()
        {
            AddNAuthorizations(1022);

        }

        [TestMethod]
        unsafe public void GetLicenceKeyIsVisitorMgmt()
        {

            bool testNow = true;
            if (LoginIfNecessary()->bVisitorMgmt == testNow)
            {

                API_LICENCE_KEY_STATUS_T licenceKeyStatus = LoginIfNecessary()->licenceKeyStatus;
            }
        }


        /// <summary>
        /// Returns "" when the column is not found, when the value is null, or when an exception is
        /// thrown, which is logged. Callers cannot tell an empty value from a missing one.
        /// </summary>
        public string GetString(ACEQuery query, string columnName)
        {
            try
            {
                ACEColumnValue value = new ACEColumnValue();
                if (API_RETURN_CODES_CS.OK == query.GetRowData(columnName, value) && !value.isNull)
                    return value.value;
                return "";

            }
            catch (Exception ex)
            {
                testContextInstance.WriteLine(ex.Message);
            }
            return "";
        }


        /// <summary>
        /// Returns 0 on failure, on a null value, on text that is not an integer (for example
        /// "12a"), or on an exception. So 0 also stands for "no value".
        /// </summary>
        public int GetInt(ACEQuery query, string columnName)
        {
            try
            {
                ACEColumnValue value = new ACEColumnValue();
                if (API_RETURN_CODES_CS.OK == query.GetRowData(columnName, value) && !value.isNull)
                {
                    int val = 0;
                    if (!int.TryParse(value.value, out val))
                        return 0;
                    return val;
                }

            }
            catch (Exception ex)
            {
                testContextInstance.WriteLine(ex.Message);
            }
            return 0;
        }

        public List<String> GetAPIVisitorIds(AccessEngine accessEngine)
        {
            List<String> ids = new List<String>();
            using ACEQuery query = new ACEQuery(accessEngine);
            // The underscore is escaped, so LIKE matches the literal prefix "Visitor_". Without
            // the escape, "_" would match any single character, and names such as "Visitor API
            // managed" would be included and deleted.
            query.Select("VisId", "Visitors", "PersId IN (SELECT PersId FROM PERSONS WHERE LastName LIKE 'Visitor\\_%' ESCAPE '\\')");
            while (query.FetchNextRow())
            {
                ids.Add(GetString(query, "VisId"));
            }

            return ids;
        }

        public List<String> GetVisitorClassIds(AccessEngine accessEngine)
        {
            List<String> ids = new List<String>();
            using ACEQuery query = new ACEQuery(accessEngine);
            // Every class of type 'V' is returned, not only the customer classes.
            query.Select("PersClassId", "PersClasses", "PersClassType='V'");
            while (query.FetchNextRow())
            {
                ids.Add(GetString(query, "PersClassId"));
            }

            return ids;
        }

        public int GetVisitorCount(AccessEngine accessEngine)
        {
            using ACEQuery query = new ACEQuery(accessEngine);
            // Counts every visitor, including those from other tests and runs. The count is used
            // only to build the name suffix and the class index.
            query.Select("Count(PersId) as VisCount", "Visitors", "");
            if (query.FetchNextRow())
            {
                return GetInt(query, "VisCount");
            }
            return 0;
        }

        /// <summary>
        /// Adds one visitor named from the count. For example, a count of 41 gives "Visitor_42".
        /// The class must be accepted with OK, and it must read back unchanged whenever a visitor
        /// id was assigned.
        /// </summary>
        public void AddAPIVisitor(int numVisitors, String visitorPersClassId, AccessEngine accessEngine)
        {
            using ACEVisitors visitor = new ACEVisitors(accessEngine);
            visitor.FIRSTNAME = "API";
            visitor.LASTNAME = "Visitor_" + (numVisitors + 1);
            visitor.SEX = ACESexT.GENDER_UNKNOWN;

            Assert.IsTrue(visitor.SetPersClassId(visitorPersClassId) == API_RETURN_CODES_CS.OK);

            FailIfNecessary(visitor.Add());

            //check , if a visitor id has been assigned
            String visitorId = visitor.GetVisitorId();
            if (!String.IsNullOrEmpty(visitorId))
            {
                CheckVisitor(visitorId, visitorPersClassId, accessEngine);
            }
        }

        public void DeleteAPIVisitors(AccessEngine accessEngine)
        {
            // All ids are collected before any delete, so deleting does not interfere with the
            // query's row fetching. Visitors left by earlier runs are removed too. A failed Get or
            // Delete fails the test partway through the list.
            List<String> ids = GetAPIVisitorIds(accessEngine);
            if (ids.Count > 0)
            {
                foreach (String visitorId in ids)
                {
                    using ACEVisitors visitor = new ACEVisitors(accessEngine);
                    FailIfNecessary(visitor.Get(visitorId));
                    FailIfNecessary(visitor.Delete());

                    testContextInstance.WriteLine("Deleted visitor with id " + visitorId);
                }
            }
        }

        /// <summary>
        /// The result of SetPersClassId is ignored, so an unknown class still reaches Add. Add
        /// itself must succeed.
        /// </summary>
        public String AddAPIVisitorNoCheck(int numVisitors, String visitorPersClassId, AccessEngine accessEngine)
        {
            using ACEVisitors visitor = new ACEVisitors(accessEngine);
            visitor.FIRSTNAME = "API";
            visitor.LASTNAME = "Visitor_" + (numVisitors + 1);
            visitor.SEX = ACESexT.GENDER_UNKNOWN;

            visitor.SetPersClassId(visitorPersClassId);

            FailIfNecessary(visitor.Add());

            return visitor.GetVisitorId();
        }


        public void CheckVisitor(String visitorId, String visitorPersClassId, AccessEngine accessEngine)
        {
            using ACEVisitors visitor = new ACEVisitors(accessEngine);
            FailIfNecessary(visitor.Get(visitorId));
            Assert.IsTrue(visitor.GetPersonClassId() == visitorPersClassId, "Pers class does not match");
        }


        [TestMethod]
        public void AddManagedVisitorWithPersClassCheck()
        {
              AccessEngine accessEngine = CreateAndLoginAccessEngine();
              List<String> visitorClassIds = GetVisitorClassIds(accessEngine);
              // More than one visitor class is required. One visitor is then added per class.
              Assert.IsTrue(visitorClassIds.Count > 1, "Additional visitor classes missing");
              foreach(String visitorClassId in visitorClassIds)
              {
                  // The count is read again on each pass, so the names keep growing. For example,
                  // a count of 10 gives Visitor_11, and the next pass gives Visitor_12.
                  int visitorCount = GetVisitorCount(accessEngine);
                  AddAPIVisitor(visitorCount, visitorClassId, accessEngine);
              
                  testContextInstance.WriteLine("Added visitor with person class " + visitorClassId);
              }
              DeleteAPIVisitors(accessEngine);
              System.GC.Collect();
        }

        [TestMethod]
        public void AddManagedNewInvalidVisitor()
        {
              AccessEngine accessEngine = CreateAndLoginAccessEngine();
              List<String> visitorClassIds = GetVisitorClassIds(accessEngine);
              Assert.IsTrue(visitorClassIds.Count > 1, "Additional visitor classes missing");
              int countBefore = GetVisitorCount(accessEngine);
              // The class is picked by the count modulo the number of classes. For example, 7 % 3
              // gives index 1. The first character of that id is then replaced with "C" to form
              // the id used for Add.
              String n = visitorClassIds[countBefore % visitorClassIds.Count].Substring(1);
              String visitorClassId = "C" + n;
              String visitorId = AddAPIVisitorNoCheck(countBefore, visitorClassId, accessEngine);

              using ACEVisitors visitor = new ACEVisitors(accessEngine);
              FailIfNecessary(visitor.Get(visitorId));
              // Add must succeed, but the stored class must not be the id that was passed in.
              Assert.IsFalse(visitor.GetPersonClassId() == visitorClassId, "Pers class should not match");
              testContextInstance.WriteLine("Creation of visitor with invalid person class resulted in visitor with default person class " + visitor.GetPersonClassId());
              FailIfNecessary(visitor.Delete());

              // The visitor created here was already deleted above, so this only removes other
              // "Visitor_" entries.
              DeleteAPIVisitors(accessEngine);
              System.GC.Collect();
        }
    }
}
