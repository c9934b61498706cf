<%@ Application Inherits="EventManagementSystem.MvcApplication" %>
