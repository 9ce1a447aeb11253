<%@ Control Language="C#" Inherits="VKUC" %>
<div class="vk"><% for (int i = 0; i < Keys.Length; i++) { %><input type="button" value="<%= Keys[i] %>" onclick="VKType('<%= Keys[i] %>')" /><% if (i % 10 == 9) { %><br /><% } %><% } %><input type="button" value="Clear" onclick="VKClear()" /></div>
