/*
 * xUnit tests that post hand-built SOAP envelopes over HTTP to a running service and check the XML
 * that comes back. Call wraps a method name and a raw body into an envelope, sends it with the
 * matching SOAPAction and returns the one Response element. Mask, Code and Values build request
 * pieces and read results, always in the service namespace. Two tests change the server's rows by
 * mapping and unmapping local codes, so the expected values hold only for the seeded data.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace wsSubjectDirectory3.Tests
{
	// Runs against the service that ./run.sh test serves on 127.0.0.1:8085 with the rows of tests/data.sql.
	public class SubjectDirectoryServiceTests
	{
		#region Fields
		/// <summary>
		/// Call sets this as the default namespace of the method element, so every body child
		/// inherits it. Every lookup must prefix names with it, or Element returns null.
		/// </summary>
		private static readonly XNamespace mNs = "http://schema.subjects.example/SubjectDirectory";
		private static readonly HttpClient mClient = new HttpClient();
		#endregion

		#region Helpers
		/// <summary>
		/// Sends synchronously and blocks on the body, so the tests stay synchronous. Single throws
		/// when the answer holds no Response element, as with a SOAP fault, or more than one, so
		/// such answers fail as exceptions rather than as assertions.
		/// </summary>
		private static XElement Call(string aMethod, string aBody)
		{
			string envelope = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><" + aMethod
				+ " xmlns=\"" + mNs + "\">" + aBody + "</" + aMethod + "></soap:Body></soap:Envelope>";
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:8085/SubjectDirectoryService.asmx");
			request.Content = new StringContent(envelope, Encoding.UTF8, "text/xml");
			// The action is the namespace, a slash and the method name, all in double quotes, for
			// example the namespace followed by /GetSubject.
			request.Headers.Add("SOAPAction", "\"" + mNs + "/" + aMethod + "\"");
			string answer = mClient.Send(request).Content.ReadAsStringAsync().Result;
			return XDocument.Parse(answer).Descendants(mNs + aMethod + "Response").Single();
		}

		/// <summary>
		/// Code and value go in unescaped, so they must not contain XML special characters such as
		/// &lt; or &amp;.
		/// </summary>
		private static string Mask(string aCode, string aValue)
		{
			return "<Mask><Code>" + aCode + "</Code><Value>" + aValue + "</Value></Mask>";
		}

		private static string Code(XElement aResponse)
		{
			return (string)aResponse.Element(mNs + "Status").Element(mNs + "Code");
		}

		/// <summary>
		/// Descendants searches every depth, so for example Attribute collects the attributes of
		/// all returned subjects in document order. A missing child gives a null entry.
		/// </summary>
		private static string[] Values(XElement aResponse, string aElement, string aChild)
		{
			return aResponse.Descendants(mNs + aElement).Select(e => (string)e.Element(mNs + aChild)).ToArray();
		}
		#endregion

		#region Jobs
		[Fact]
		public void SearchSubjectFindsByNameWithAttributes()
		{
			XElement response = Call("SearchSubject", Mask("Name", "alfa*") + "<MaxCount>10</MaxCount>");
			Assert.Equal("OK", Code(response));
			Assert.Equal(new[] { "Alfa s.r.o." }, Values(response, "Subject", "Name"));
			// Only one subject matches, so these are its two attribute codes in their returned
			// order.
			Assert.Equal(new[] { "IC", "ResidenceAddress" }, Values(response, "Attribute", "Code"));
			Assert.Equal("5", (string)response.Element(mNs + "Subject").Element(mNs + "SuccessorId"));
			Assert.Equal(new[] { "MERGED" }, Values(response, "Subject", "Status"));
		}

		[Fact]
		public void GetSubjectById()
		{
			XElement response = Call("GetSubject", "<Identifier><Value>1</Value></Identifier>");
			Assert.Equal("OK", Code(response));
			XElement subject = response.Element(mNs + "Subject");
			Assert.Equal("Novák Jan", (string)subject.Element(mNs + "Name"));
			// Absent because the serializer skips SuccessorId when it is not marked as specified.
			Assert.Null(subject.Element(mNs + "SuccessorId"));
			// The last attribute's Value is plain text that contains markup, so it is matched as a
			// substring.
			Assert.Contains("<City>Praha</City>", (string)subject.Elements(mNs + "Attribute").Last().Element(mNs + "Value"));
		}

		[Fact]
		public void GetLocalSubjectByLocalCode()
		{
			XElement response = Call("GetLocalSubject", "<LocalCode>L2</LocalCode>");
			Assert.Equal("OK", Code(response));
			Assert.Equal("Nováková Eva", (string)response.Element(mNs + "Subject").Element(mNs + "Name"));
			Assert.Equal("ACTIVE", (string)response.Element(mNs + "Subject").Element(mNs + "Status"));
		}

		[Fact]
		public void MapLocalSubjectGivesTheLocalCode()
		{
			// Changes server data; the mapping is then confirmed by reading the subject back
			// through the new local code.
			Assert.Equal("OK", Code(Call("MapLocalSubject", "<LocalCode>M4</LocalCode><SubjectId>4</SubjectId>")));
			XElement response = Call("GetLocalSubject", "<LocalCode>M4</LocalCode>");
			Assert.Equal("4", (string)response.Element(mNs + "Subject").Element(mNs + "Id"));
		}

		[Fact]
		public void UnmapLocalSubjectTakesTheLocalCodeOff()
		{
			Assert.Equal("OK", Code(Call("UnmapLocalSubject", "<LocalCode>L6</LocalCode>")));
			// An unmapped code is answered with an ERROR status, not a SOAP fault.
			Assert.Equal("ERROR", Code(Call("GetLocalSubject", "<LocalCode>L6</LocalCode>")));
		}

		[Fact]
		public void GetSubjectRelationsGivesThePersons()
		{
			XElement response = Call("GetSubjectRelations", "<Identifier><Value>3</Value></Identifier>");
			Assert.Equal("OK", Code(response));
			Assert.Equal(new[] { "OWNER" }, Values(response, "MasterSubjectRelation", "RelationType"));
			XElement master = response.Descendants(mNs + "MasterSubject").Single();
			Assert.Equal("Nováková Eva", (string)master.Element(mNs + "Name"));
			Assert.Equal("S-2", (string)master.Element(mNs + "Code"));
			Assert.Equal("8501010002", (string)master.Element(mNs + "PersonalIdentificationCode"));
			Assert.Equal("ACTIVE", (string)master.Element(mNs + "Status"));
		}

		[Fact]
		public void GetLocalSubjectDirectPredecessorGivesThePredecessors()
		{
			XElement response = Call("GetLocalSubjectDirectPredecessor", "<LocalCode>L5</LocalCode>");
			Assert.Equal("OK", Code(response));
			// Sorted because the predecessors may come back in any order, unlike the successor
			// chain below, whose order is asserted.
			Assert.Equal(new[] { "3", "4" }, Values(response, "SubjectInfo", "Id").OrderBy(i => i));
			Assert.Equal(new[] { "MERGED", "MERGED" }, Values(response, "MasterSubject", "Status"));
		}

		[Fact]
		public void GetLocalSubjectSuccessorGivesTheChainInOrder()
		{
			XElement response = Call("GetLocalSubjectSuccessor", "<LocalCode>L3</LocalCode>");
			Assert.Equal("OK", Code(response));
			Assert.Equal(new[] { "5", "6" }, Values(response, "SubjectInfo", "Id"));
			Assert.Equal(new[] { "MERGED", "ACTIVE" }, Values(response, "MasterSubject", "Status"));
		}

		[Fact]
		public void GetUpdatedLocalSubjectsGivesTheLaterOnes()
		{
			XElement response = Call("GetUpdatedLocalSubjects", "<Since>2026-12-01T00:00:00</Since>");
			Assert.Equal("OK", Code(response));
			// Elements looks only at direct children, so only top-level LocalCode elements count.
			Assert.Equal(new[] { "L1" }, response.Elements(mNs + "LocalCode").Select(e => e.Value));
		}

		[Fact]
		public void SearchLocalSubjectPassesTheSearchOn()
		{
			// Two masks and a MaxCount of 1: more matches than MaxCount gives WARNING and a list
			// cut to one entry.
			XElement response = Call("SearchLocalSubject", Mask("Name", "a") + Mask("Name", "b") + "<MaxCount>1</MaxCount>");
			Assert.Equal("WARNING", Code(response));
			Assert.Single(response.Elements(mNs + "LocalSubjectInfo"));
		}
		#endregion

		#region Rules
		[Fact]
		public void GetSubjectAnswersErrorForNoValueAndNoSubject()
		{
			XElement response = Call("GetSubject", "<Identifier><Value></Value></Identifier>");
			Assert.Equal("ERROR", Code(response));
			// The message text is compared exactly, Czech wording included.
			Assert.Equal("Není zadán Identifikátor", Values(response, "Message", "Value").Single());
			Assert.Equal("ERROR", Code(Call("GetSubject", "<Identifier><Value>999</Value></Identifier>")));
		}

		[Fact]
		public void SearchSubjectRules()
		{
			// A mask code the service does not know gives FATAL, not ERROR.
			XElement response = Call("SearchSubject", Mask("Foo", "x") + "<MaxCount>10</MaxCount>");
			Assert.Equal("FATAL", Code(response));
			Assert.Equal("Atribut Foo není podporován", Values(response, "Message", "Value").Single());

			response = Call("SearchSubject", Mask("Name", "*") + "<MaxCount>2</MaxCount>");
			Assert.Equal("WARNING", Code(response));
			Assert.Equal(2, response.Elements(mNs + "Subject").Count());

			// The masks narrow together: Surname alone would take in both Nováks, but RC leaves
			// only Eva.
			response = Call("SearchSubject", Mask("Surname", "nov*") + Mask("RC", "85*") + "<MaxCount>10</MaxCount>");
			Assert.Equal(new[] { "Nováková Eva" }, Values(response, "Subject", "Name"));

			// BirthDate is given as yyyy-MM-dd.
			response = Call("SearchSubject", Mask("BirthDate", "1980-01-01") + "<MaxCount>10</MaxCount>");
			Assert.Equal(new[] { "Novák Jan" }, Values(response, "Subject", "Name"));
		}

		[Fact]
		public void CallIsLogged()
		{
			// Climbs four levels from the test output directory to the source Web.config and takes
			// the LogFilePath value from its add elements.
			string config = Path.Combine(AppContext.BaseDirectory, "../../../../src/Melnotec/wsSubjectDirectory3/Web.config");
			string logFile = XDocument.Load(config).Descendants("add").Single(e => (string)e.Attribute("key") == "LogFilePath").Attribute("value").Value;
			Call("GetLocalSubject", "<LocalCode>LOG1</LocalCode>");
			// The log line starts with >>, then the method, then each parameter written as
			// Name{value}.
			Assert.Contains(">> GetLocalSubject(LocalCode{LOG1}", File.ReadAllText(logFile));
			// Expects the array's type name followed by its items in braces, with no separator and
			// null written as the word null.
			Assert.Equal("System.Object[]{anull}", new Logger(logFile, true).ArrayToString(new object[] { "a", null }));
		}
		#endregion
	}
}
