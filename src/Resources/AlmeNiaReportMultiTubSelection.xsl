<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/">
    <html>
      <head><title>AlmeNia Monitor curve report</title></head>
      <body style="font-family:Arial">
        <img src="{translate(aReportDataSet/images/Logo, '\', '/')}" height="80" />
        <h2>Curve report</h2>
        <img src="{translate(aReportDataSet/images/Plot, '\', '/')}" />
        <table border="1" cellpadding="3" style="border-collapse:collapse">
          <tr>
            <xsl:for-each select="aReportDataSet/summarySelection[1]/*">
              <th><xsl:if test="name() != 'Color'"><xsl:value-of select="name()" /></xsl:if></th>
            </xsl:for-each>
          </tr>
          <xsl:for-each select="aReportDataSet/summarySelection">
            <tr>
              <xsl:for-each select="*">
                <xsl:choose>
                  <xsl:when test="name() = 'Color'"><td style="{.}">&#160;&#160;&#160;</td></xsl:when>
                  <xsl:otherwise><td><xsl:value-of select="." /></td></xsl:otherwise>
                </xsl:choose>
              </xsl:for-each>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
