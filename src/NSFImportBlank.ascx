<%@ Control Language="C#" Inherits="Welririx.Billing.NSFImportBlank" %>
