/*
 * Data contracts that XmlSerializer reads and writes as the elements of the service's SOAP
 * messages. Status, with its Message list, reports how a call went. SearchMask and
 * SubjectIdentifier carry what is looked for. Subject, MasterSubject and their relation and info
 * wrappers carry what is found.
 */
using System;
using System.Xml.Serialization;

namespace wsSubjectDirectory3
{
	#region Status
	public enum StatusCode { OK, WARNING, ERROR, FATAL }

	public enum MessageSeverity { Info, Warning, Error, Fatal }

	public class Status
	{
		public StatusCode Code;
		/// <summary>
		/// XmlElement on an array writes each item as its own Message element directly inside
		/// Status, with no wrapping array element, which is how the tests find them.
		/// </summary>
		[XmlElement("Message")] public Message[] Message;
	}

	public class Message
	{
		public string Code;
		public MessageSeverity Severity;
		public string Value;
	}
	#endregion

	#region Search
	public class SearchMask
	{
		public string Code;
		public string Value;
	}

	public class SubjectIdentifier
	{
		public string Value;
		public string Source;
	}
	#endregion

	#region Subject
	public class Subject
	{
		public int Id;
		public string Name;
		public string SubjectType;
		[XmlElement("LocalCode")] public string[] LocalCode;
		public int SuccessorId;
		/// <summary>
		/// XmlSerializer writes SuccessorId only when this flag is true, so a subject without a
		/// successor has no SuccessorId element rather than a 0. ValidTo and LastUpdate work the
		/// same way, while ValidFrom and StatusDate are always written.
		/// </summary>
		[XmlIgnore] public bool SuccessorIdSpecified;
		public DateTime ValidFrom;
		public DateTime ValidTo;
		[XmlIgnore] public bool ValidToSpecified;
		public DateTime LastUpdate;
		[XmlIgnore] public bool LastUpdateSpecified;
		public string Status;
		public DateTime StatusDate;
		[XmlElement("Attribute")] public SubjectAttribute[] Attribute;
	}

	public class SubjectAttribute
	{
		public int Id;
		public string Code;
		public string Value;
		public DateTime ValidFrom;
		public DateTime ValidTo;
		[XmlIgnore] public bool ValidToSpecified;
	}

	public class MasterSubject
	{
		public string Code;
		public string Name;
		public string PersonalIdentificationCode;
		public string CompanyIdentificationCode;
		public string BankIdentificationCode;
		public string Status;
		public DateTime StatusDate;
		public string PartyType;
	}

	public class MasterSubjectRelation
	{
		public MasterSubject MasterSubject;
		public string RelationType;
	}

	public class SubjectInfo
	{
		public int Id;
		public string SubjectType;
		public MasterSubject MasterSubject;
	}

	public class LocalSubjectInfo
	{
	}
	#endregion
}
