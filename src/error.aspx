<%@ Page language="c#" Codebehind="error.aspx.cs" AutoEventWireup="false" Inherits="jukebox.error" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>エラー</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<P><%= errMessage %></P>
	</body>
</HTML>
