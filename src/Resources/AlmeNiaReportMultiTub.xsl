<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/">
    <html>
      <head><title>AlmeNia Monitor report</title></head>
      <body style="font-family:Arial">
        <img src="{translate(aReportDataSet/images/Logo, '\', '/')}" height="80" />
        <h2>Processes report</h2>
        <img src="{translate(aReportDataSet/images/Plot, '\', '/')}" />
        <table border="1" cellpadding="3" style="border-collapse:collapse">
          <tr><th></th><th>Date</th><th>Name</th><th>Folder</th><th>Volume</th><th>Monitor</th><th>t50</th><th>P</th><th>V0</th><th>Vmax</th><th>r²</th></tr>
          <xsl:for-each select="aReportDataSet/summary">
            <tr>
              <td style="{Color}">&#160;&#160;&#160;</td>
              <td><xsl:value-of select="Date" /></td>
              <td><xsl:value-of select="Name" /></td>
              <td><xsl:value-of select="Macro" /></td>
              <td><xsl:value-of select="Volume" /></td>
              <td><xsl:value-of select="SensorId" /></td>
              <td><xsl:value-of select="t50" /></td>
              <td><xsl:value-of select="P" /></td>
              <td><xsl:value-of select="V0" /></td>
              <td><xsl:value-of select="Vmax" /></td>
              <td><xsl:value-of select="Regression" /></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
