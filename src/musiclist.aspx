<%@ Page language="c#" Codebehind="musiclist.aspx.cs" AutoEventWireup="false" Inherits="jukebox.musicList" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>曲一覧</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<P>アルバム：<%= albumName %><BR>アーティスト：<%= artistName %></P>
		<P>
			<A href="createMetaFile.aspx?genre=<%= Server.UrlEncode(genreName) %>&index=<%= selectIndex %>&playListIndex=<%= playListNum %>">アルバムを再生</A>
			<A href="createMetaFile.aspx?genre=<%= Server.UrlEncode(genreName) %>&index=<%= selectIndex %>&playListIndex=<%= playListNum %>&random=true">シャッフル再生</A>
		</P>
		<asp:Repeater id="Repeater1" runat="server">
			<HeaderTemplate><TABLE border="1"><TR><TH>タイトル</TH><TH>URL</TH></TR></HeaderTemplate>
			<ItemTemplate>
				<TR>
					<TD><%# DataBinder.Eval(Container.DataItem, "title") %></TD>
					<TD><A href="<%# Server.HtmlEncode(protocol + serverPath + DataBinder.Eval(Container.DataItem, "fileName")) %>"><%# Server.HtmlEncode(protocol + serverPath + DataBinder.Eval(Container.DataItem, "fileName")) %></A></TD>
				</TR>
			</ItemTemplate>
			<FooterTemplate></TABLE></FooterTemplate>
		</asp:Repeater>
	</body>
</HTML>
