<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/">
    <html>
      <head><title>AlmeNia Monitor raw data report</title></head>
      <body style="font-family:Arial">
        <xsl:for-each select="aReportDataSet/summary">
          <img src="{translate(Logo, '\', '/')}" height="80" />
          <h2>Process report</h2>
          <p><xsl:value-of select="CurveSummary" /></p>
          <img src="{translate(Plot, '\', '/')}" />
          <table border="1" cellpadding="3" style="border-collapse:collapse">
            <tr><th>t50</th><th>P</th><th>V0</th><th>Vmax</th><th>tf</th></tr>
            <tr>
              <td><xsl:value-of select="t50" /></td>
              <td><xsl:value-of select="P" /></td>
              <td><xsl:value-of select="V0" /></td>
              <td><xsl:value-of select="Vmax" /></td>
              <td><xsl:value-of select="tf" /></td>
            </tr>
          </table>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
