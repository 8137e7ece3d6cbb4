<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SmartDealerViewAndWidgetDetail.aspx.cs" Inherits="FrontEnd_SmartDealerViewAndWidgetDetail" %>
