<%@ Page Language="C#" Inherits="AssetActions" EnableViewState="false" %>
