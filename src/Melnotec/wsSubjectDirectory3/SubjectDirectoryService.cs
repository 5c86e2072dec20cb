using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Microsoft.Web.Services3;
using System.Configuration;
using System.Data;
using cz.belletix.db;
using System.Collections.Generic;
using System.Xml;

namespace wsSubjectDirectory3
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceAttribute(Namespace="http://schema.subjects.example/SubjectDirectory")]
	[System.Web.Services.WebServiceBindingAttribute(Name="SubjectDirectoryServiceSoap", Namespace="http://schema.subjects.example/SubjectDirectory")]
	public class SubjectDirectoryService : Microsoft.Web.Services3.WebServicesClientProtocol
    {
        #region Fields
        private cz.belletix.db.DBLib mDB;
		private Logger mLog;
        #endregion

        #region WebServices
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schema.subjects.example/SubjectDirectory/SearchSubject", RequestNamespace="http://schema.subjects.example/SubjectDirectory", ResponseNamespace="http://schema.subjects.example/SubjectDirectory", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Status")]
		[WebMethod]
		public Status SearchSubject([System.Xml.Serialization.XmlElementAttribute("Mask")] SearchMask[] Mask, int MaxCount, [System.Xml.Serialization.XmlElementAttribute("Subject")] out Subject[] Subject)
        {
			if (Mask.Length > 0)
				Log.Write(">> SearchSubject(Mask{" + Mask[0].Code + "/" + Mask[0].Value + "} / MaxCount{" + MaxCount.ToString() + "} ");
			else
				Log.Write(">> SearchSubject(Mask{} / MaxCount{" + MaxCount.ToString() + "} ");

			Subject = new Subject[0];

			try
			{
				return DoSearchSubject(Mask, MaxCount, out Subject);
			}
			catch (Exception exp)
			{
				Log.Write("   ERROR: " + exp.ToString(), true);
				return GetStatus(StatusCode.FATAL, exp.Message);
			}
        }

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schema.subjects.example/SubjectDirectory/SearchLocalSubject", RequestNamespace="http://schema.subjects.example/SubjectDirectory", ResponseNamespace="http://schema.subjects.example/SubjectDirectory", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Status")]
		[WebMethod]
		public Status SearchLocalSubject([System.Xml.Serialization.XmlElementAttribute("Mask")] SearchMask[] Mask, int MaxCount, [System.Xml.Serialization.XmlElementAttribute("LocalSubjectInfo")] out LocalSubjectInfo[] LocalSubjectInfo)
		{
			object[] results = this.Invoke("SearchLocalSubject", new object[] { Mask, MaxCount });
			LocalSubjectInfo = ((LocalSubjectInfo[])(results[1]));
			return ((Status)(results[0]));
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schema.subjects.example/SubjectDirectory/GetSubject", RequestNamespace="http://schema.subjects.example/SubjectDirectory", ResponseNamespace="http://schema.subjects.example/SubjectDirectory", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Status")]
		[WebMethod]
		public Status GetSubject(SubjectIdentifier Identifier, out Subject Subject)
        {
			Log.Write(">> GetSubject(Identifier{" 
						+ Identifier.Value 
						+ "/" + Identifier.Source 
						+ "} ");
			
			Subject = new Subject();

			try
			{
				if (String.IsNullOrEmpty(Identifier.Value))
				{
					return GetStatus(StatusCode.ERROR, "Není zadán Identifikátor");
				}


				SearchMask search = new SearchMask();
				if(Identifier.Source == null || Identifier.Source == String.Empty)
					search.Code = "ID";
				else
					search.Code = Identifier.Source;
				search.Value = Identifier.Value;

				Subject[] subject = new Subject[0];

				Status result;
				result = DoSearchSubject(new SearchMask[] { search }, 1, out subject);
				if (subject.Length == 1)
				{
					Subject = subject[0];
                    return result;
				}
				else
				{
					return GetStatus(StatusCode.ERROR, "Subjekt nebyl nalezen");
				}
			}
			catch (Exception exp)
			{
				Log.Write("   ERROR: " + exp.ToString(), true);
				return GetStatus(StatusCode.FATAL, exp.Message);
			}
        }
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schema.subjects.example/SubjectDirectory/GetLocalSubject", RequestNamespace="http://schema.subjects.example/SubjectDirectory", ResponseNamespace="http://schema.subjects.example/SubjectDirectory", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Status")]
		[WebMethod]
		public Status GetLocalSubject(string LocalCode, out Subject Subject)
		{
			

			Log.Write(">> GetLocalSubject(LocalCode{" + LocalCode + "} ");

			Subject = new Subject();

			try
			{
				if (String.IsNullOrEmpty(LocalCode))
				{
					return GetStatus(StatusCode.ERROR, "Není zadán LocalCode");
				}

				SearchMask search = new SearchMask();
				search.Code = "LocalCode";
				search.Value = LocalCode;

				Subject[] subject = new Subject[0];

				Status result;
				result = DoSearchSubject(new SearchMask[] { search }, 1, out subject);

				if(result.Code != StatusCode.OK)
				{
					Log.Write(" < GetLocalSubject(Failed{" + result.Code + "} ");
					return result;
				}


				if (subject.Length == 1)
				{
					Subject = subject[0];
					Log.Write(" < GetLocalSubject(Subject{" + Subject.Name + "} ");
					return result;
				}
				else
				{
					Log.Write(" < GetLocalSubject(ERROR{Subject nebyl nalezen " + subject.Length + "} ");
					return GetStatus(StatusCode.ERROR, "Subject nebyl nalezen");
				}
			}
			catch (Exception exp)
			{
				Log.Write("   ERROR: " + exp.ToString(), true);
				return GetStatus(StatusCode.FATAL, exp.Message);
			}
		}
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schema.subjects.example/SubjectDirectory/MapLocalSubject", RequestNamespace="http://schema.subjects.example/SubjectDirectory", ResponseNamespace="http://schema.subjects.example/SubjectDirectory", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Status")]
		[WebMethod]
		public Status MapLocalSubject(string LocalCode, int SubjectId)
		{
			Log.Write(">> MapLocalSubject(LocalCode{" 
						+ LocalCode 
						+ "} /SubjectId{" + SubjectId 
						+ "} ");

			try
			{
				ParameterCollection pcSearch = new ParameterCollection(DB);

				string sqlStatement = "UPDATE SUBJECT SET LOCALCODE = @LOCALCODE WHERE IDSUBJECT = @ID";

				pcSearch.AddString("LOCALCODE", LocalCode);
				pcSearch.AddLong("ID", SubjectId);

				DB.ExecuteNonQuery(sqlStatement, pcSearch);

				return GetStatus(StatusCode.OK);
			}
			catch (Exception exp)
			{
				Log.Write("   ERROR: " + exp.ToString(), true);
				return GetStatus(StatusCode.FATAL, exp.Message);
			}
		}
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schema.subjects.example/SubjectDirectory/UnmapLocalSubject", RequestNamespace="http://schema.subjects.example/SubjectDirectory", ResponseNamespace="http://schema.subjects.example/SubjectDirectory", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Status")]
		[WebMethod]
		public Status UnmapLocalSubject(string LocalCode)
		{
			Log.Write(">> UnmapLocalSubject(LocalCode{" + LocalCode + "} ");

			try
			{
				ParameterCollection pcSearch = new ParameterCollection(DB);

				string sqlStatement = "UPDATE SUBJECT SET LOCALCODE = NULL WHERE LOCALCODE = @LOCALCODE";

				pcSearch.AddString("LOCALCODE", LocalCode);

				DB.ExecuteNonQuery(sqlStatement, pcSearch);

				return GetStatus(StatusCode.OK);
			}
			catch (Exception exp)
			{
				Log.Write("   ERROR: " + exp.ToString(), true);
				return GetStatus(StatusCode.FATAL, exp.Message);
			}
		}
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schema.subjects.example/SubjectDirectory/GetUpdatedLocalSubjects", RequestNamespace="http://schema.subjects.example/SubjectDirectory", ResponseNamespace="http://schema.subjects.example/SubjectDirectory", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Status")]
		[WebMethod]
		public Status GetUpdatedLocalSubjects(System.DateTime Since, [System.Xml.Serialization.XmlElementAttribute("LocalCode")] out string[] LocalCode)
		{
            LocalCode = new string[0];
			string dta = Since.Day.ToString() + "." + Since.Month.ToString() + "." + Since.Year.ToString();
			Log.Write(">> GetUpdatedLocalSubjects( Since{"
						+ dta
						+ "} ");

			try
			{

				ParameterCollection pcSearch = new ParameterCollection(DB);

				string sqlStatement = "SELECT * FROM SUBJECT WHERE LASTUPDATE >= TO_DATE('" + dta + "','dd.mm.rrrr')";
				
				Log.Write(sqlStatement);

				DataTable dtbSubjects = DB.GetDataTable(sqlStatement, pcSearch);

				List<string> lstLocalCode = new List<string>();

				foreach (DataRow row in dtbSubjects.Rows)
				{
					lstLocalCode.Add(row["LOCALCODE"].ToString());
				}
				LocalCode = lstLocalCode.ToArray();


				return GetStatus(StatusCode.OK);

			}
			catch (Exception exp)
			{
				Log.Write("   ERROR: " + exp.ToString(), true);
				return GetStatus(StatusCode.FATAL, exp.Message);
			}
			
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schema.subjects.example/SubjectDirectory/GetSubjectRelations", RequestNamespace="http://schema.subjects.example/SubjectDirectory", ResponseNamespace="http://schema.subjects.example/SubjectDirectory", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Status")]
		[WebMethod]
		public Status GetSubjectRelations(SubjectIdentifier Identifier, [System.Xml.Serialization.XmlElementAttribute("MasterSubjectRelation")] out MasterSubjectRelation[] MasterSubjectRelation)
		{
			Log.Write(">> GetSubjectRelations(Identifier{"
						+ Identifier.Value
						+ "/" + Identifier.Source
						+ "} ");

			MasterSubjectRelation = new MasterSubjectRelation[0];

			try
			{
				ParameterCollection pcSearch = new ParameterCollection(DB);
				string sqlSearch = @"SELECT S.*, R.RELTYPECODE 
								FROM SUBJECT_RELATION R
								JOIN SUBJECT S ON S.IDSUBJECT = R.IDSUBJECTREL 
								WHERE S.SUBJECTTYPE IN ('LOCAL_FO','FOREIGN_FO') 
								AND R.IDSUBJECTMASTER = @ID";
				pcSearch.AddLong("ID", Identifier.Value);

				DataTable dtbSubjects = DB.GetDataTable(sqlSearch, pcSearch);

				List<MasterSubjectRelation> lstItems = new List<MasterSubjectRelation>();
				foreach (DataRow row in dtbSubjects.Rows)
				{
					Log.Write(string.Format("FoundSubject {0} / {1}", row["NAME"].ToString(), row["LOCALCODE"].ToString()));

					sqlSearch = @"SELECT A.IDATTRIBUTE, A.NAME, A.CODE, A.VALUETYPE, SA.IDSUBJATTR, SA.VALIDFROM, SA.VALIDTO, SA.VALUE
											FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON A.IDATTRIBUTE = SA.IDATTRIBUTE WHERE SA.IDSUBJECT = @ID";
					pcSearch = new ParameterCollection(DB);
					pcSearch.AddLong("ID", row["IDSUBJECT"]);

					DataTable dtbSubjectsAttr = DB.GetDataTable(sqlSearch, pcSearch);

					MasterSubject masterSubject = new MasterSubject();
					DataRow[] attrRows;

					attrRows = dtbSubjectsAttr.Select("CODE = 'SubjectIdentifier.SIEBEL'");
					if (attrRows.Length > 0) masterSubject.Code = attrRows[0]["VALUE"].ToString();

					masterSubject.Name = row["NAME"].ToString();

					attrRows = dtbSubjectsAttr.Select("CODE = 'RC'");
					if (attrRows.Length > 0) masterSubject.PersonalIdentificationCode = attrRows[0]["VALUE"].ToString();

					attrRows = dtbSubjectsAttr.Select("CODE = 'IC'");
					if (attrRows.Length > 0) masterSubject.CompanyIdentificationCode = attrRows[0]["VALUE"].ToString();

					attrRows = dtbSubjectsAttr.Select("CODE = 'SWIFT'");
					if (attrRows.Length > 0) masterSubject.BankIdentificationCode = attrRows[0]["VALUE"].ToString();

					masterSubject.Status = string.IsNullOrEmpty(row["SUCCESSORID"].ToString()) ? "ACTIVE" : "MERGED";
					masterSubject.StatusDate = DateTime.Now;

					masterSubject.PartyType = "Private";

					MasterSubjectRelation item = new MasterSubjectRelation();
					item.MasterSubject = masterSubject;
					item.RelationType = row["RELTYPECODE"].ToString();

					lstItems.Add(item);
				}
				MasterSubjectRelation = lstItems.ToArray();

				return GetStatus(StatusCode.OK);
			}
			catch (Exception exp)
			{
				Log.Write("   ERROR: " + exp.ToString(), true);
				return GetStatus(StatusCode.FATAL, exp.Message);
			}
		}
		
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schema.subjects.example/SubjectDirectory/GetLocalSubjectDirectPredecessor", RequestNamespace="http://schema.subjects.example/SubjectDirectory", ResponseNamespace="http://schema.subjects.example/SubjectDirectory", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Status")]
		[WebMethod]
		public Status GetLocalSubjectDirectPredecessor(string LocalCode, [System.Xml.Serialization.XmlElementAttribute("SubjectInfo")] out SubjectInfo[] SubjectInfo)
		{
			Log.Write(">> GetLocalSubjectDirectPredecessor(LocalCode{"+LocalCode+"} ");

			SubjectInfo = new SubjectInfo[0];

			try
			{
				ParameterCollection pcSearch = new ParameterCollection(DB);
				string sqlSearch = @"SELECT * FROM SUBJECT WHERE SUCCESSORID = (SELECT IDSUBJECT FROM SUBJECT WHERE LOCALCODE = @C)";
				pcSearch.AddString("C", LocalCode);
				DataTable dtbSubjects = DB.GetDataTable(sqlSearch, pcSearch);

				List<SubjectInfo> lstItems = new List<SubjectInfo>();
				foreach (DataRow row in dtbSubjects.Rows)
				{
					Log.Write(string.Format("FoundSubject {0} / {1}", row["NAME"].ToString(), row["LOCALCODE"].ToString()));

					sqlSearch = @"SELECT A.IDATTRIBUTE, A.NAME, A.CODE, A.VALUETYPE, SA.IDSUBJATTR, SA.VALIDFROM, SA.VALIDTO, SA.VALUE
											FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON A.IDATTRIBUTE = SA.IDATTRIBUTE WHERE SA.IDSUBJECT = @ID";
					pcSearch = new ParameterCollection(DB);
					pcSearch.AddLong("ID", row["IDSUBJECT"]);

					DataTable dtbSubjectsAttr = DB.GetDataTable(sqlSearch, pcSearch);

					MasterSubject masterSubject = new MasterSubject();
					DataRow[] attrRows;

					attrRows = dtbSubjectsAttr.Select("CODE = 'SubjectIdentifier.SIEBEL'");
					if (attrRows.Length > 0) masterSubject.Code = attrRows[0]["VALUE"].ToString();

					masterSubject.Name = row["NAME"].ToString();

					attrRows = dtbSubjectsAttr.Select("CODE = 'RC'");
					if (attrRows.Length > 0) masterSubject.PersonalIdentificationCode = attrRows[0]["VALUE"].ToString();

					attrRows = dtbSubjectsAttr.Select("CODE = 'IC'");
					if (attrRows.Length > 0) masterSubject.CompanyIdentificationCode = attrRows[0]["VALUE"].ToString();

					attrRows = dtbSubjectsAttr.Select("CODE = 'SWIFT'");
					if (attrRows.Length > 0) masterSubject.BankIdentificationCode = attrRows[0]["VALUE"].ToString();

					masterSubject.Status = string.IsNullOrEmpty(row["SUCCESSORID"].ToString()) ? "ACTIVE" : "MERGED";
					masterSubject.StatusDate = DateTime.Now;

					masterSubject.PartyType = "Private";

					SubjectInfo subInfo = new SubjectInfo();
					subInfo.MasterSubject = masterSubject;
					subInfo.Id = Convert.ToInt32(row["IDSUBJECT"]);
					subInfo.SubjectType = row["SUBJECTTYPE"].ToString();

					lstItems.Add(subInfo);
				}
				SubjectInfo = lstItems.ToArray();

				return GetStatus(StatusCode.OK);
			}
			catch (Exception exp)
			{
				Log.Write("   ERROR: " + exp.ToString(), true);
				return GetStatus(StatusCode.FATAL, exp.Message);
			}
		}
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schema.subjects.example/SubjectDirectory/GetLocalSubjectSuccessor", RequestNamespace="http://schema.subjects.example/SubjectDirectory", ResponseNamespace="http://schema.subjects.example/SubjectDirectory", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Status")]
		[WebMethod]
		public Status GetLocalSubjectSuccessor(string LocalCode, [System.Xml.Serialization.XmlElementAttribute("SubjectInfo")] out SubjectInfo[] SubjectInfo)
		{
			Log.Write(">> GetLocalSubjectSuccessor(LocalCode{" + LocalCode + "} ");

			SubjectInfo = new SubjectInfo[0];

			try
			{
				ParameterCollection pcSearch = new ParameterCollection(DB);
				string sqlSearch = @"SELECT * FROM SUBJECT T
								START WITH T.IDSUBJECT = (SELECT SUCCESSORID FROM SUBJECT WHERE LOCALCODE = @C)
								CONNECT BY PRIOR T.SUCCESSORID = T.IDSUBJECT";
				pcSearch.AddString("C", LocalCode);

				DataTable dtbSubjects = DB.GetDataTable(sqlSearch, pcSearch);

				List<SubjectInfo> lstItems = new List<SubjectInfo>();
				foreach (DataRow row in dtbSubjects.Rows)
				{
					Log.Write(string.Format("FoundSubject {0} / {1}", row["NAME"].ToString(), row["LOCALCODE"].ToString()));

					sqlSearch = @"SELECT A.IDATTRIBUTE, A.NAME, A.CODE, A.VALUETYPE, SA.IDSUBJATTR, SA.VALIDFROM, SA.VALIDTO, SA.VALUE
											FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON A.IDATTRIBUTE = SA.IDATTRIBUTE WHERE SA.IDSUBJECT = @ID";
					pcSearch = new ParameterCollection(DB);
					pcSearch.AddLong("ID", row["IDSUBJECT"]);

					DataTable dtbSubjectsAttr = DB.GetDataTable(sqlSearch, pcSearch);

					MasterSubject masterSubject = new MasterSubject();
					DataRow[] attrRows;

					attrRows = dtbSubjectsAttr.Select("CODE = 'SubjectIdentifier.SIEBEL'");
					if (attrRows.Length > 0) masterSubject.Code = attrRows[0]["VALUE"].ToString();

					masterSubject.Name = row["NAME"].ToString();

					attrRows = dtbSubjectsAttr.Select("CODE = 'RC'");
					if (attrRows.Length > 0) masterSubject.PersonalIdentificationCode = attrRows[0]["VALUE"].ToString();

					attrRows = dtbSubjectsAttr.Select("CODE = 'IC'");
					if (attrRows.Length > 0) masterSubject.CompanyIdentificationCode = attrRows[0]["VALUE"].ToString();

					attrRows = dtbSubjectsAttr.Select("CODE = 'SWIFT'");
					if (attrRows.Length > 0) masterSubject.BankIdentificationCode = attrRows[0]["VALUE"].ToString();

					masterSubject.Status = string.IsNullOrEmpty(row["SUCCESSORID"].ToString()) ? "ACTIVE" : "MERGED";
					masterSubject.StatusDate = DateTime.Now;

					masterSubject.PartyType = "Private";

					SubjectInfo subInfo = new SubjectInfo();
					subInfo.MasterSubject = masterSubject;
					subInfo.Id = Convert.ToInt32(row["IDSUBJECT"]);
					subInfo.SubjectType = row["SUBJECTTYPE"].ToString();

					lstItems.Add(subInfo);
				}
				SubjectInfo = lstItems.ToArray();

				return GetStatus(StatusCode.OK);
			}
			catch (Exception exp)
			{
				Log.Write("   ERROR: " + exp.ToString(), true);
				return GetStatus(StatusCode.FATAL, exp.Message);
			}
		}
        #endregion
        #region "Services Status"
        public Status GetStatus(StatusCode aStatusCode)
        {
            return GetStatus(aStatusCode, "");
        }

        public Status GetStatus(StatusCode aStatusCode, string aMessage)
        {
            return GetStatus(aStatusCode, aMessage, new Message[0]);
        }

        private Status GetStatus(StatusCode aStatusCode, string aMessage, Message[] aMessages)
        {
            Status TmpResult = new Status();
            if (!String.IsNullOrEmpty(aMessage))
            {
                List<Message> TmpMessages = new List<Message>(aMessages);
                Message Message = new Message();
                switch (aStatusCode)
                {
                    case StatusCode.OK:
                        Message.Severity = MessageSeverity.Info;
                        break;
                    case StatusCode.WARNING:
                        Message.Severity = MessageSeverity.Warning;
                        break;
                    case StatusCode.ERROR:
                        Message.Severity = MessageSeverity.Error;
                        break;
                    case StatusCode.FATAL:
                        Message.Severity = MessageSeverity.Fatal;
                        break;
                }
                Message.Value = aMessage;
                Message.Code = aStatusCode.ToString();
                TmpMessages.Add(Message);
                aMessages = TmpMessages.ToArray();
            }
            TmpResult.Message = aMessages;
            TmpResult.Code = aStatusCode;
            return TmpResult;
        }
        #endregion
        #region "SearchSubject"
        private Status DoSearchSubject(SearchMask[] aMasks, int aMaxCount, out Subject[] aSubjects)
        {
            aSubjects = new Subject[0];

			try
			{
				ParameterCollection pcSearch = new ParameterCollection(DB);
            
				string sqlSearch = "";

				foreach(SearchMask aMask in aMasks)
				{
					string value = aMask.Value.ToUpper().Replace("*", "%");

					sqlSearch += sqlSearch.Length == 0 ? "" : " INTERSECT ";
					switch (aMask.Code.ToUpper())
					{
						case "ID":
							sqlSearch += "SELECT IDSUBJECT FROM SUBJECT WHERE IDSUBJECT = @" + aMask.Code;
							pcSearch.AddLong(aMask.Code, value);
							break;
						case "NAME":
						case "TRADENAME":
							sqlSearch += "SELECT IDSUBJECT FROM SUBJECT WHERE UPPER(NAME) LIKE @" + aMask.Code;
							pcSearch.AddString(aMask.Code, value);
							break;
						case "FORENAME":
							sqlSearch += @"SELECT SA.IDSUBJECT FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON SA.IDATTRIBUTE = A.IDATTRIBUTE 
													WHERE UPPER(A.CODE) = 'FORENAME' AND UPPER(SA.VALUE) LIKE @" + aMask.Code;
							pcSearch.AddString(aMask.Code, value);
							break;
						case "SURNAME":
							sqlSearch += @"SELECT SA.IDSUBJECT FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON SA.IDATTRIBUTE = A.IDATTRIBUTE 
													WHERE UPPER(A.CODE) = 'SURNAME' AND UPPER(SA.VALUE) LIKE @" + aMask.Code;
							pcSearch.AddString(aMask.Code, value);
							break;
						case "SURNAMEFORENAME":
							sqlSearch += @"SELECT SA.IDSUBJECT FROM (select s.idsubject, sasn.value || ' ' || safn.value surforname
																from subject s
																join subject_attribute safn on safn.idsubject = s.idsubject
																join attribute afn on afn.idattribute = safn.idattribute 
																join subject_attribute sasn on sasn.idsubject = s.idsubject
																join attribute asn on asn.idattribute = sasn.idattribute 
																where afn.code = 'Forename' and asn.code = 'Surname') SA
													WHERE UPPER(SA.surforname) LIKE @" + aMask.Code;
							pcSearch.AddString(aMask.Code, value);
							break;
						case "IC":
							sqlSearch += @"SELECT SA.IDSUBJECT FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON SA.IDATTRIBUTE = A.IDATTRIBUTE 
										WHERE UPPER(A.CODE) IN ('IC') AND trim (leading '0' from  UPPER(SA.VALUE)) LIKE trim (leading '0' from @" + aMask.Code + ")";
							pcSearch.AddString(aMask.Code, value);
							break;
						case "RC":
							sqlSearch += @"SELECT SA.IDSUBJECT FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON SA.IDATTRIBUTE = A.IDATTRIBUTE 
										WHERE UPPER(A.CODE) IN ('RC') AND trim (leading '0' from  UPPER(SA.VALUE)) LIKE trim (leading '0' from @" + aMask.Code + ")";
							pcSearch.AddString(aMask.Code, value);
							break;
						case "ICRC":
							sqlSearch += @"SELECT SA.IDSUBJECT FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON SA.IDATTRIBUTE = A.IDATTRIBUTE 
										WHERE UPPER(A.CODE) IN ('IC','RC') AND trim (leading '0' from  UPPER(SA.VALUE)) LIKE trim (leading '0' from @" + aMask.Code + ")";
							pcSearch.AddString(aMask.Code, value);
							break;
						case "SWIFT":
							sqlSearch += @"SELECT SA.IDSUBJECT FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON SA.IDATTRIBUTE = A.IDATTRIBUTE 
										WHERE UPPER(A.CODE) IN ('SWIFT') AND UPPER(SA.VALUE) LIKE @" + aMask.Code;
							pcSearch.AddString(aMask.Code, value);
							break;
						case "TIGER":
						case "COCONUT":
							sqlSearch += @"SELECT SA.IDSUBJECT FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON SA.IDATTRIBUTE = A.IDATTRIBUTE 
										WHERE UPPER(A.CODE) LIKE ('%TIGER') AND UPPER(SA.VALUE) LIKE @" + aMask.Code;
							pcSearch.AddString(aMask.Code, value);
							break;
						case "BIRTHDATE":
							sqlSearch += @"SELECT SA.IDSUBJECT FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON SA.IDATTRIBUTE = A.IDATTRIBUTE 
										WHERE UPPER(A.CODE) IN ('BIRTHDATE') AND UPPER(SA.VALUE) LIKE @" + aMask.Code;
							pcSearch.AddDateTime(aMask.Code, aMask.Value);
							break;
						case "LOCALCODE":
							sqlSearch += "SELECT IDSUBJECT FROM SUBJECT WHERE UPPER(LOCALCODE) = @" + aMask.Code;
							pcSearch.AddString(aMask.Code, value);
							break;
						case "ESSK":
						case "INFOKLIENT":
							sqlSearch += @"SELECT SA.IDSUBJECT FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON SA.IDATTRIBUTE = A.IDATTRIBUTE 
										WHERE UPPER(A.CODE) LIKE ('%INFOKLIENT') AND UPPER(SA.VALUE) LIKE @" + aMask.Code;
							pcSearch.AddString(aMask.Code, value);
							break;
						case "SIEBEL":
							sqlSearch += @"SELECT SA.IDSUBJECT FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON SA.IDATTRIBUTE = A.IDATTRIBUTE 
										WHERE UPPER(A.CODE) LIKE ('%SIEBEL') AND UPPER(SA.VALUE) LIKE @" + aMask.Code;
							pcSearch.AddString(aMask.Code, value);
							break;
						case "MIDAS":
							sqlSearch += @"SELECT SA.IDSUBJECT FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON SA.IDATTRIBUTE = A.IDATTRIBUTE 
										WHERE UPPER(A.CODE) LIKE ('%MIDAS') AND UPPER(SA.VALUE) LIKE @" + aMask.Code;
							pcSearch.AddString(aMask.Code, value);
							break;
						case "TS":
							sqlSearch += @"SELECT SA.IDSUBJECT FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON SA.IDATTRIBUTE = A.IDATTRIBUTE 
										WHERE UPPER(A.CODE) LIKE ('%TS') AND UPPER(SA.VALUE) LIKE @" + aMask.Code;
							pcSearch.AddString(aMask.Code, value);
							break;
						default:
							throw new Exception(String.Format("Atribut {0} není podporován", aMask.Code));
					}
				}
				

				String sqlStatement = "SELECT * FROM SUBJECT WHERE IDSUBJECT IN (" + sqlSearch + ") ORDER BY NAME";
                DataTable dtbSubjects = DB.GetDataTable(sqlStatement, pcSearch);

                List<Subject> lstSubjects = new List<Subject>();
                foreach (DataRow row in dtbSubjects.Rows)
                {
                    Log.Write(String.Format("FoundSubject {0} / {1}", row["NAME"].ToString(), row["LOCALCODE"].ToString()));
                    Subject subject = new Subject();
                    subject.Id = Convert.ToInt32(row["IDSUBJECT"]);
                    subject.Name = row["NAME"].ToString();
                    subject.SubjectType = row["SUBJECTTYPE"].ToString();
                    subject.LocalCode = new string[] { row["LOCALCODE"].ToString() };
                    subject.SuccessorIdSpecified = !string.IsNullOrEmpty(row["SUCCESSORID"].ToString());
                    if (subject.SuccessorIdSpecified) subject.SuccessorId = Convert.ToInt32(row["SUCCESSORID"].ToString());
					subject.ValidFrom = new DateTime(2000, 1, 1);
					subject.ValidToSpecified = true;
					subject.ValidTo = new DateTime(2999, 1, 1);
					subject.ValidToSpecified = true;
					subject.LastUpdateSpecified = !(row["LASTUPDATE"] == DBNull.Value);
					subject.Status = string.IsNullOrEmpty(row["SUCCESSORID"].ToString()) ? "ACTIVE" : "MERGED";
					subject.StatusDate = DateTime.Now;
					if (subject.LastUpdateSpecified) subject.LastUpdate = Convert.ToDateTime(row["LASTUPDATE"]);
					subject.Attribute = GetSubjectAttributes(row);
                    lstSubjects.Add(subject);
                }

                if (lstSubjects.Count > aMaxCount)
                {
                    aSubjects = lstSubjects.GetRange(0, aMaxCount).ToArray();
                    return GetStatus(StatusCode.WARNING, "Bylo nalezeno více záznamů.");
                }
                else
                {
                    aSubjects = lstSubjects.ToArray();
                    return GetStatus(StatusCode.OK);
                }
            }
            catch (Exception exp)
            {
                Log.Write(exp.ToString());
                return GetStatus(StatusCode.FATAL, exp.Message);
            }
        }

		private SubjectAttribute[] GetSubjectAttributes(DataRow aRowSubject)
        {
			string sqlStatement = @"SELECT A.IDATTRIBUTE, A.NAME, A.CODE, A.VALUETYPE, SA.IDSUBJATTR, SA.VALIDFROM, SA.VALIDTO, SA.VALUE
											FROM SUBJECT_ATTRIBUTE SA JOIN ATTRIBUTE A ON A.IDATTRIBUTE = SA.IDATTRIBUTE WHERE SA.IDSUBJECT = @ID";
			

			ParameterCollection pcSearch = new ParameterCollection(DB);
			pcSearch.AddLong("ID", aRowSubject["IDSUBJECT"]);

			DataTable dtbSubjects = DB.GetDataTable(sqlStatement, pcSearch);
            List<SubjectAttribute> lstAttributes = new List<SubjectAttribute>();
            foreach (DataRow row in dtbSubjects.Rows)
            {
                SubjectAttribute saAttr = new SubjectAttribute();
				saAttr.Id = Convert.ToInt32(row["IDSUBJATTR"]);
				saAttr.Code = row["CODE"].ToString();
				if (saAttr.Code == "CompanyRegister.RegistrationFileCover")
				{
					saAttr.Value = "<?xml version=\"1.0\" encoding=\"utf-16\"?><FileCover xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns=\"http://schema.subjects.example/SubjectDirectory/SubjectAttribute\">" + row["VALUE"].ToString() + "</FileCover>";
				}
				else if (saAttr.Code == "IdentityDocument")
				{
					saAttr.Value = "<?xml version=\"1.0\" encoding=\"utf-16\"?><Document xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns=\"http://schema.subjects.example/SubjectDirectory/SubjectAttribute\">" + row["VALUE"].ToString() + "</Document>";
				}
				else
				{
					saAttr.Value = row["VALUE"].ToString();
				}
				saAttr.ValidFrom = new DateTime(2000, 1, 1);
				saAttr.ValidTo = new DateTime(2999, 1, 1);
				saAttr.ValidToSpecified = true;
				if (!(row["VALIDFROM"] == DBNull.Value)) saAttr.ValidFrom = Convert.ToDateTime(row["VALIDFROM"]);
				else
					saAttr.ValidFrom = DateTime.MinValue;
				saAttr.ValidToSpecified = !(row["VALIDTO"] == DBNull.Value);
				if (saAttr.ValidToSpecified) saAttr.ValidTo = Convert.ToDateTime(row["VALIDTO"]);
                lstAttributes.Add(saAttr);
            }

			string strAddres = @"<?xml version=""1.0"" encoding=""utf-16""?>"
				+ @"<Address xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns=""http://schema.subjects.example/SubjectDirectory/SubjectAttribute"">"
				+ @"<Street>" + aRowSubject["ADDRESS_STREET"].ToString() + "</Street>"
				+ @"<HouseNumber>" + aRowSubject["ADDRESS_HOUSENUMBER"].ToString() + "</HouseNumber>"
				+ @"<City>" + aRowSubject["ADDRESS_CITY"].ToString() + "</City>"
				+ @"<PostalCode>" + aRowSubject["ADDRESS_POSTALCODE"].ToString() + "</PostalCode>"
				+ @"<Country.Code>" + aRowSubject["ADDRESS_COUNTRYCODE"].ToString() + "</Country.Code>"
				+ @"</Address>";
			lstAttributes.Add(GetSubjectAttribute(1234, "ResidenceAddress", strAddres));

            return lstAttributes.ToArray();
        }
		private SubjectAttribute GetSubjectAttribute(int aId, string aCode, string aValue)
		{
			SubjectAttribute saAttr = new SubjectAttribute();
			saAttr.Id = aId;
			saAttr.Code = aCode;
			saAttr.Value = aValue;
			saAttr.ValidFrom = new DateTime(2000, 1, 1);
			saAttr.ValidTo = new DateTime(2999, 1, 1);
			saAttr.ValidToSpecified = true;
			
			return saAttr;
		}
        #endregion
        #region "Services Init"
		public SubjectDirectoryService()
		{
			this.Url = ConfigurationManager.AppSettings["SubjectDirectoryUrl"];
		}

        protected DBLib DB
        {
            get
            {
                if (mDB == null)
                {
                    string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["SD"].ConnectionString;
                    mDB = DBLib.CreateDBLib("Oracle", "", connectionString);
                }
                return mDB;
            }
        }

        protected bool Logging
        {
            get { return ConfigurationManager.AppSettings["Logging"] == "1"; }
        }

        protected string LogFilePath
        {
            get { return ConfigurationManager.AppSettings["LogFilePath"]; }
        }

        protected Logger Log
        {
            get
            {
                if (mLog == null) mLog = new Logger(LogFilePath, Logging);
                return mLog;
            }
        }
        #endregion

    }
}
