<%@ Page language="c#" Codebehind="WebForm1.aspx.cs" AutoEventWireup="false" Inherits="jukebox.WebForm1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>jukebox</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			プレイリスト：<asp:DropDownList id="PlayListSelect" runat="server" AutoPostBack="True"></asp:DropDownList>
			ジャンル：<asp:DropDownList id="GenreSelect" runat="server" AutoPostBack="True"></asp:DropDownList>
			<P>
				<A href="createMetaFile.aspx?genre=<%= Server.UrlEncode(genreName) %>&playListIndex=<%= playListNum %>">このジャンルを再生</A>
				<A href="createMetaFile.aspx?genre=<%= Server.UrlEncode(genreName) %>&playListIndex=<%= playListNum %>&random=true">ランダム再生</A>
			</P>
			<asp:Repeater id="Repeater1" runat="server">
				<HeaderTemplate><TABLE border="1"><TR><TH>アルバム</TH><TH>アーティスト</TH></TR></HeaderTemplate>
				<ItemTemplate>
					<TR>
						<TD><A href="musiclist.aspx?genre=<%# Server.UrlEncode(genreName) %>&index=<%# DataBinder.Eval(Container.DataItem, "index") %>&playListIndex=<%# playListNum %>"><%# DataBinder.Eval(Container.DataItem, "album") %></A></TD>
						<TD><%# DataBinder.Eval(Container.DataItem, "artist") %></TD>
					</TR>
				</ItemTemplate>
				<FooterTemplate></TABLE></FooterTemplate>
			</asp:Repeater>
		</form>
	</body>
</HTML>
