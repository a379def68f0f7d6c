<?xml version="1.0" encoding="utf-8"?>
<!-- Receipt stylesheet of a questionnaire: the receipt stylesheet of the server (its id replaces
     DEFAULT_STYLESHEET_URI when the receipt is generated). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:import href="DEFAULT_STYLESHEET_URI" />
  <xsl:output method="html" encoding="utf-8" indent="yes" />
</xsl:stylesheet>
