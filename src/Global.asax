<%@ Application Codebehind="Global.asax.cs" Inherits="jukebox.Global" %>
