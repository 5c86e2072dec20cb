<%@ WebService Language="C#" Class="wsSubjectDirectory3.SubjectDirectoryService" %>
