/*
 * Models a visitor as two rows kept in step: the inherited person record in PERSONS, and a second
 * ACERecord, m_Visit, in VISITORS whose PERSID holds the person id. Add writes the person first
 * and then the visitor row. Get goes the other way, from the visitor id to the person. Update
 * writes the person and then the visitor, and Delete removes the visitor row before the person.
 * GetVisitorId, Get and the lockout lookup all use the visitor id, not the person id.
 * SetPersClassId accepts only classes of type V, and Add falls back to the default visitor class
 * when no class is set.
 */
using System;
using System.Collections.Generic;

namespace W32_ACEInterface
{
    // A visitor is a person: its person fields are in the table PERSONS, its visitor fields in the
    // table VISITORS, whose PERSID names the person.
    public class ACEVisitors : ACEPersons
    {
        /// <summary>
        /// The VISITORS row; its id is the visitor id, and its PERSID links it to the person row
        /// held by the base class.
        /// </summary>
        private readonly ACERecord m_Visit;

        public ACEVisitors(AccessEngine accessEngine)
            : base(accessEngine)
        {
            // Created with the same engine, so both rows go through the same login.
            m_Visit = new ACERecord(accessEngine, "VISITORS");
        }

        internal override string LockoutIdTable
        {
            // The lockout lookup reads the VISITORS row for the id given and takes its PERSID.
            get { return "VISITORS"; }
        }

        public string GetVisitorId()
        {
            return m_Visit.GetId();
        }

        public string GetPersonClassId()
        {
            // The class is a person field and is kept in the PERSONS row.
            return GetField("PERSCLASSID");
        }

        // only a visitor class can be set
        public API_RETURN_CODES_CS SetPersClassId(string persClassId)
        {
            using (ACERecord persClass = new ACERecord(GetAccessEngine(), "PERSCLASSES"))
            {
                // An unknown class id fails with the code from the Get, and the class is left
                // unchanged.
                API_RETURN_CODES_CS nRetCode = persClass.Get(persClassId);
                if (nRetCode != API_RETURN_CODES_CS.OK)
                    return nRetCode;
                // Any other type, for example P, is refused with DBADDRESS_ERROR and the current
                // class stays as it was.
                if (persClass.GetField("PERSCLASSTYPE") != "V")
                    return API_RETURN_CODES_CS.DBADDRESS_ERROR;
            }
            SetField("PERSCLASSID", persClassId);
            return API_RETURN_CODES_CS.OK;
        }

        // a visitor without a class gets the default visitor class
        public override API_RETURN_CODES_CS Add()
        {
            // Only an empty class is filled in; a class set through SetPersClassId is kept.
            if (string.IsNullOrEmpty(GetPersonClassId()))
            {
                List<string> persClassIds = new List<string>();
                // Whatever the query returns, an empty result list sets the class to null and the
                // person is added without one. If several defaults exist, the first row is taken.
                ACEQuery.SelectValues(GetAccessEngine(), "PERSCLASSID", "PERSCLASSES", "PERSCLASSTYPE = 'V' AND ISDEFAULT = 1", persClassIds);
                SetField("PERSCLASSID", persClassIds.Count > 0 ? persClassIds[0] : null);
            }
            API_RETURN_CODES_CS nRetCode = base.Add();
            if (nRetCode != API_RETURN_CODES_CS.OK)
                return nRetCode;
            // The visitor row can be written only after the person exists, because it needs the
            // new person id.
            m_Visit.SetField("PERSID", GetPersonId());
            // no person stays without its visitor row
            nRetCode = m_Visit.Add();
            if (nRetCode != API_RETURN_CODES_CS.OK)
                base.Delete();
            return nRetCode;
        }

        public override API_RETURN_CODES_CS Get(string id)
        {
            // The id is a visitor id; the person is then read with the PERSID found in that row.
            API_RETURN_CODES_CS nRetCode = m_Visit.Get(id);
            if (nRetCode != API_RETURN_CODES_CS.OK)
                return nRetCode;
            // If reading the person fails, m_Visit already holds the new visitor row while the
            // person fields keep their old values.
            return base.Get(m_Visit.GetField("PERSID"));
        }

        public override API_RETURN_CODES_CS Update()
        {
            // The person row is written first; if that fails, the visitor row is not touched.
            API_RETURN_CODES_CS nRetCode = base.Update();
            if (nRetCode != API_RETURN_CODES_CS.OK)
                return nRetCode;
            return m_Visit.Update();
        }

        public override API_RETURN_CODES_CS Delete()
        {
            // The visitor row is deleted first so that no VISITORS row is left naming a deleted
            // person; if that delete fails, the person stays.
            API_RETURN_CODES_CS nRetCode = m_Visit.Delete();
            if (nRetCode != API_RETURN_CODES_CS.OK)
                return nRetCode;
            return base.Delete();
        }

        public override void Dispose()
        {
            // Clears the cached fields and dates of both rows.
            m_Visit.Dispose();
            base.Dispose();
        }

        #region person fields

        public string FIRSTNAME { get { return GetField("FIRSTNAME"); } set { SetField("FIRSTNAME", value); } }
        public string ADDITIONALLASTNAME { get { return GetField("ADDITIONALLASTNAME"); } set { SetField("ADDITIONALLASTNAME", value); } }
        public string MAIDENNAME { get { return GetField("MAIDENNAME"); } set { SetField("MAIDENNAME", value); } }
        public string ARISTOCRAY { get { return GetField("ARISTOCRAY"); } set { SetField("ARISTOCRAY", value); } }
        public string GRADE { get { return GetField("GRADE"); } set { SetField("GRADE", value); } }
        public ACESexT SEX { get { return (ACESexT)GetInt("SEX"); } set { SetInt("SEX", (int)value); } }
        /// <summary>
        /// Date fields return a cached ACEDateT from the record that holds them; changes made on
        /// that object are written at the next Add or Update.
        /// </summary>
        public ACEDateT DATEOFBIRTH { get { return GetDate("DATEOFBIRTH"); } set { SetDate("DATEOFBIRTH", value); } }
        public string CITYOFBIRTH { get { return GetField("CITYOFBIRTH"); } set { SetField("CITYOFBIRTH", value); } }
        public string NATIONALITY { get { return GetField("NATIONALITY"); } set { SetField("NATIONALITY", value); } }
        public string STREETHOUSENO { get { return GetField("STREETHOUSENO"); } set { SetField("STREETHOUSENO", value); } }
        public string ZIPCODE { get { return GetField("ZIPCODE"); } set { SetField("ZIPCODE", value); } }
        public string CITY { get { return GetField("CITY"); } set { SetField("CITY", value); } }
        public string COUNTRY { get { return GetField("COUNTRY"); } set { SetField("COUNTRY", value); } }
        public string PHONEOFFICE { get { return GetField("PHONEOFFICE"); } set { SetField("PHONEOFFICE", value); } }
        public string PHONEMOBILE { get { return GetField("PHONEMOBILE"); } set { SetField("PHONEMOBILE", value); } }
        public string PHONEOTHER { get { return GetField("PHONEOTHER"); } set { SetField("PHONEOTHER", value); } }
        public string FAXPRIVATE { get { return GetField("FAXPRIVATE"); } set { SetField("FAXPRIVATE", value); } }
        public string FAXOFFICE { get { return GetField("FAXOFFICE"); } set { SetField("FAXOFFICE", value); } }
        public string EMAIL { get { return GetField("EMAIL"); } set { SetField("EMAIL", value); } }
        public string WEBPAGEURL { get { return GetField("WEBPAGEURL"); } set { SetField("WEBPAGEURL", value); } }
        public string JOB { get { return GetField("JOB"); } set { SetField("JOB", value); } }
        public string DEPARTMENT { get { return GetField("DEPARTMENT"); } set { SetField("DEPARTMENT", value); } }
        public string COSTCENTRE { get { return GetField("COSTCENTRE"); } set { SetField("COSTCENTRE", value); } }
        public string CENTRALOFFICE { get { return GetField("CENTRALOFFICE"); } set { SetField("CENTRALOFFICE", value); } }
        public string LOCATION { get { return GetField("LOCATION"); } set { SetField("LOCATION", value); } }
        public string LAYOUT { get { return GetField("LAYOUT"); } set { SetField("LAYOUT", value); } }
        public string PERSNO { get { return GetField("PERSNO"); } set { SetField("PERSNO", value); } }
        public string PERSCODE { get { return GetField("PERSCODE"); } set { SetField("PERSCODE", value); } }
        public string IDNUMBER { get { return GetField("IDNUMBER"); } set { SetField("IDNUMBER", value); } }
        public string PASSPORTNO { get { return GetField("PASSPORTNO"); } set { SetField("PASSPORTNO", value); } }
        public string CLIENTID { get { return GetField("CLIENTID"); } set { SetField("CLIENTID", value); } }
        public string COMPANYID { get { return GetField("COMPANYID"); } set { SetField("COMPANYID", value); } }
        public ACEBoolT EXTOPENTIME { get { return GetBool("EXTOPENTIME"); } }
        public ACEBoolT RESEARCH { get { return GetBool("RESEARCH"); } }
        // only for ACE.Admin
        public ACEBoolT GLOBALLYADMINISTERED { get { return GetBool("GLOBALLYADMINISTERED"); } }
        /// <summary>
        /// AUTHFROM and AUTHUNTIL are stored as text in the format yyyy-MM-dd HH:mm:ss, so a null
        /// value clears the field.
        /// </summary>
        public DateTime? AUTHFROM { get { return GetDateTime("AUTHFROM"); } set { SetDateTime("AUTHFROM", value); } }
        public DateTime? AUTHUNTIL { get { return GetDateTime("AUTHUNTIL"); } set { SetDateTime("AUTHUNTIL", value); } }
        public string REMARKS { get { return GetField("REMARKS"); } set { SetField("REMARKS", value); } }

        #endregion

        #region visitor fields

        /// <summary>
        /// The visitor fields below read and write the VISITORS row through m_Visit, not the person
        /// row.
        /// </summary>
        public string ACTIVITY { get { return m_Visit.GetField("ACTIVITY"); } set { m_Visit.SetField("ACTIVITY", value); } }
        public DateTime? ARRIVALDATE { get { return m_Visit.GetDateTime("ARRIVALDATE"); } set { m_Visit.SetDateTime("ARRIVALDATE", value); } }
        public DateTime? ARRIVALEXPECTED { get { return m_Visit.GetDateTime("ARRIVALEXPECTED"); } set { m_Visit.SetDateTime("ARRIVALEXPECTED", value); } }
        public DateTime? DEPARTDATE { get { return m_Visit.GetDateTime("DEPARTDATE"); } set { m_Visit.SetDateTime("DEPARTDATE", value); } }
        public DateTime? DEPARTEXPECTED { get { return m_Visit.GetDateTime("DEPARTEXPECTED"); } set { m_Visit.SetDateTime("DEPARTEXPECTED", value); } }
        public string ATTENDANT { get { return m_Visit.GetField("ATTENDANT"); } set { m_Visit.SetField("ATTENDANT", value); } }
        public string ATTENDANTID { get { return m_Visit.GetField("ATTENDANTID"); } set { m_Visit.SetField("ATTENDANTID", value); } }
        public string DEPARTMATTEND { get { return m_Visit.GetField("DEPARTMATTEND"); } set { m_Visit.SetField("DEPARTMATTEND", value); } }
        // the visited person
        public string VISITEDPID { get { return m_Visit.GetField("VISITEDPID"); } set { m_Visit.SetField("VISITEDPID", value); } }
        public ACEVisitorIdentifyT IDENTIFIEDBY { get { return (ACEVisitorIdentifyT)m_Visit.GetInt("IDENTIFIEDBY"); } set { m_Visit.SetInt("IDENTIFIEDBY", (int)value); } }
        public string IDENTPAPER { get { return m_Visit.GetField("IDENTPAPER"); } set { m_Visit.SetField("IDENTPAPER", value); } }
        /// <summary>
        /// These dates are cached in m_Visit, so they are written by m_Visit.Add or m_Visit.Update,
        /// which this class's Add and Update call after the person row.
        /// </summary>
        public ACEDateT IDVALIDUNTIL { get { return m_Visit.GetDate("IDVALIDUNTIL"); } set { m_Visit.SetDate("IDVALIDUNTIL", value); } }
        public ACEDateT FIRSTREGISTRATION { get { return m_Visit.GetDate("FIRSTREGISTRATION"); } set { m_Visit.SetDate("FIRSTREGISTRATION", value); } }
        public string NUMBERPLATE { get { return m_Visit.GetField("NUMBERPLATE"); } set { m_Visit.SetField("NUMBERPLATE", value); } }
        public string REASON { get { return m_Visit.GetField("REASON"); } set { m_Visit.SetField("REASON", value); } }
        public string REASONACTIVITY { get { return m_Visit.GetField("REASONACTIVITY"); } set { m_Visit.SetField("REASONACTIVITY", value); } }
        public string REASONSTAY { get { return m_Visit.GetField("REASONSTAY"); } set { m_Visit.SetField("REASONSTAY", value); } }
        public string REMARK { get { return m_Visit.GetField("REMARK"); } set { m_Visit.SetField("REMARK", value); } }

        #endregion
    }
}
