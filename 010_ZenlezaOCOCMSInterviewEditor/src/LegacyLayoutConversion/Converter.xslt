<?xml version="1.0" encoding="utf-8"?>
<!-- Second step of the legacy layout conversion: places each insert tag of the (lower-cased,
     preprocessed) legacy tables on the layout grid. Each table row becomes one grid row, counted
     over the whole page; each cell takes its column span (one column by default) times two grid
     columns. Tags outside any table are placed one row each after the table rows. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" omit-xml-declaration="yes" />
  <xsl:template match="/">
    <layout>
      <xsl:apply-templates select="//insert" />
    </layout>
  </xsl:template>
  <xsl:template match="insert">
    <xsl:variable name="cell" select="ancestor::td[1]" />
    <xsl:copy>
      <xsl:copy-of select="@name|@questionpart|@answer|@type|@styles|@hideicons" />
      <xsl:choose>
        <xsl:when test="$cell">
          <xsl:attribute name="top"><xsl:value-of select="count($cell/../preceding::tr)" /></xsl:attribute>
          <xsl:attribute name="left"><xsl:value-of select="2 * (count($cell/preceding-sibling::td[not(@colspan)]) + sum($cell/preceding-sibling::td/@colspan))" /></xsl:attribute>
          <xsl:attribute name="width">
            <xsl:choose>
              <xsl:when test="$cell/@colspan"><xsl:value-of select="2 * $cell/@colspan" /></xsl:when>
              <xsl:otherwise>2</xsl:otherwise>
            </xsl:choose>
          </xsl:attribute>
        </xsl:when>
        <xsl:otherwise>
          <xsl:attribute name="top"><xsl:value-of select="count(//tr) + count(preceding::insert[not(ancestor::td)])" /></xsl:attribute>
          <xsl:attribute name="left">0</xsl:attribute>
          <xsl:attribute name="width">20</xsl:attribute>
        </xsl:otherwise>
      </xsl:choose>
      <xsl:attribute name="height">1</xsl:attribute>
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
