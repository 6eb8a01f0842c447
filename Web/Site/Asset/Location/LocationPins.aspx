<%@ Page Language="C#" Inherits="Asset_Location_LocationPins" EnableViewState="false" %>
