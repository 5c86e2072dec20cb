<%-- Stand-in for the upstream SubjectDirectory server that SearchLocalSubject forwards to: one LocalSubjectInfo for each Mask, at most MaxCount. --%>
<%@ WebService Language="C#" Class="wsSubjectDirectory3.Upstream.SubjectDirectoryService" %>
using System;
using System.Web.Services;
using System.Xml.Serialization;

namespace wsSubjectDirectory3.Upstream
{
	public enum StatusCode { OK, WARNING, ERROR, FATAL }

	public class Status
	{
		public StatusCode Code;
	}

	public class SearchMask
	{
		public string Code;
		public string Value;
	}

	public class LocalSubjectInfo
	{
	}

	[WebService(Namespace="http://schema.subjects.example/SubjectDirectory")]
	public class SubjectDirectoryService
	{
		[WebMethod]
		[return: XmlElement("Status")]
		public Status SearchLocalSubject([XmlElement("Mask")] SearchMask[] Mask, int MaxCount, [XmlElement("LocalSubjectInfo")] out LocalSubjectInfo[] LocalSubjectInfo)
		{
			Status status = new Status();
			status.Code = Mask.Length > MaxCount ? StatusCode.WARNING : StatusCode.OK;
			LocalSubjectInfo = new LocalSubjectInfo[Math.Min(Mask.Length, MaxCount)];
			for (int i = 0; i < LocalSubjectInfo.Length; i++)
				LocalSubjectInfo[i] = new LocalSubjectInfo();
			return status;
		}
	}
}
