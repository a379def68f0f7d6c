<?xml version="1.0" encoding="utf-8"?>
<!-- First step of the legacy layout conversion: copies a legacy page layout (HTML tables holding
     insert tags) with every element and attribute name in lower case. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:variable name="upper" select="'ABCDEFGHIJKLMNOPQRSTUVWXYZ'" />
  <xsl:variable name="lower" select="'abcdefghijklmnopqrstuvwxyz'" />
  <xsl:template match="*">
    <xsl:element name="{translate(local-name(), $upper, $lower)}">
      <xsl:for-each select="@*">
        <xsl:attribute name="{translate(local-name(), $upper, $lower)}">
          <xsl:value-of select="." />
        </xsl:attribute>
      </xsl:for-each>
      <xsl:apply-templates select="node()" />
    </xsl:element>
  </xsl:template>
  <xsl:template match="text()|comment()">
    <xsl:copy />
  </xsl:template>
</xsl:stylesheet>
