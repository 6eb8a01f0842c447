<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Thumbnail.aspx.cs" Inherits="Thumbnail" EnableViewState="false" %>
