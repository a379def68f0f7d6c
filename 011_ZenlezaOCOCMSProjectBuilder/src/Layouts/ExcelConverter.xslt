<?xml version="1.0" encoding="utf-8"?>
<!--
  Excel export layout of the project builder: turns the Project XML that ExcelExportBuilder writes
  (Project/Transactions/Transaction/Groups/Group/WorkflowItems/WorkflowItem, RolesHeader, PurposesList)
  into an Excel 2003 XML workbook (SpreadsheetML). Sheet "Workflow" has one row per transaction, group
  and activity with one column per role; sheet "Purposes" lists the purposes.
  Role cells: Permission 8 (Execute) or 2 (Write) = W, 16 (View) or 1 (Read) = R, 32 (Signing) = S;
  Access 1 (Deny) = "-".
-->
<xsl:stylesheet version="1.0"
    xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns="urn:schemas-microsoft-com:office:spreadsheet"
    xmlns:ss="urn:schemas-microsoft-com:office:spreadsheet"
    xmlns:o="urn:schemas-microsoft-com:office:office"
    xmlns:x="urn:schemas-microsoft-com:office:excel">
  <xsl:output method="xml" indent="yes" encoding="utf-8"/>

  <xsl:template match="/Project">
    <xsl:processing-instruction name="mso-application">progid="Excel.Sheet"</xsl:processing-instruction>
    <Workbook>
      <o:DocumentProperties>
        <o:Title><xsl:value-of select="Name"/></o:Title>
        <o:Author><xsl:value-of select="Author"/></o:Author>
      </o:DocumentProperties>
      <Styles>
        <Style ss:ID="Default" ss:Name="Normal"/>
        <Style ss:ID="Title"><Font ss:Bold="1" ss:Size="14"/></Style>
        <Style ss:ID="Header"><Font ss:Bold="1"/><Interior ss:Color="#C0C0C0" ss:Pattern="Solid"/></Style>
        <Style ss:ID="Transaction"><Font ss:Bold="1"/><Interior ss:Color="#DDEBF7" ss:Pattern="Solid"/></Style>
        <Style ss:ID="Group"><Font ss:Italic="1"/><Interior ss:Color="#F2F2F2" ss:Pattern="Solid"/></Style>
        <Style ss:ID="Role"><Alignment ss:Horizontal="Center"/></Style>
      </Styles>
      <Worksheet ss:Name="Workflow">
        <Table>
          <Row>
            <Cell ss:StyleID="Title"><Data ss:Type="String"><xsl:value-of select="Name"/></Data></Cell>
          </Row>
          <Row>
            <Cell><Data ss:Type="String">Author</Data></Cell>
            <Cell><Data ss:Type="String"><xsl:value-of select="Author"/></Data></Cell>
          </Row>
          <Row>
            <Cell><Data ss:Type="String">Created</Data></Cell>
            <Cell><Data ss:Type="String"><xsl:value-of select="CreationDate"/></Data></Cell>
          </Row>
          <Row>
            <Cell><Data ss:Type="String">Roles</Data></Cell>
            <Cell><Data ss:Type="Number"><xsl:value-of select="TotalRoles"/></Data></Cell>
          </Row>
          <Row/>
          <Row>
            <Cell ss:StyleID="Header"><Data ss:Type="String">Level</Data></Cell>
            <Cell ss:StyleID="Header"><Data ss:Type="String">Identity path</Data></Cell>
            <Cell ss:StyleID="Header"><Data ss:Type="String">Name</Data></Cell>
            <Cell ss:StyleID="Header"><Data ss:Type="String">Predecessors</Data></Cell>
            <Cell ss:StyleID="Header"><Data ss:Type="String">Purpose rule</Data></Cell>
            <Cell ss:StyleID="Header"><Data ss:Type="String">Scripts</Data></Cell>
            <Cell ss:StyleID="Header"><Data ss:Type="String">Questionnaire</Data></Cell>
            <Cell ss:StyleID="Header"><Data ss:Type="String">Variables</Data></Cell>
            <xsl:for-each select="RolesHeader/Role">
              <Cell ss:StyleID="Header"><Data ss:Type="String"><xsl:value-of select="."/></Data></Cell>
            </xsl:for-each>
          </Row>
          <xsl:for-each select="Transactions/Transaction">
            <xsl:call-template name="item">
              <xsl:with-param name="level">Transaction</xsl:with-param>
            </xsl:call-template>
            <xsl:for-each select="Groups/Group">
              <xsl:call-template name="item">
                <xsl:with-param name="level">Group</xsl:with-param>
              </xsl:call-template>
              <xsl:for-each select="WorkflowItems/WorkflowItem">
                <xsl:call-template name="item">
                  <xsl:with-param name="level">Activity</xsl:with-param>
                </xsl:call-template>
              </xsl:for-each>
            </xsl:for-each>
          </xsl:for-each>
        </Table>
      </Worksheet>
      <Worksheet ss:Name="Purposes">
        <Table>
          <Row>
            <Cell ss:StyleID="Header"><Data ss:Type="String">Index</Data></Cell>
            <Cell ss:StyleID="Header"><Data ss:Type="String">Purpose</Data></Cell>
          </Row>
          <xsl:for-each select="PurposesList/Purpose">
            <Row>
              <Cell><Data ss:Type="Number"><xsl:value-of select="@Index"/></Data></Cell>
              <Cell><Data ss:Type="String"><xsl:value-of select="."/></Data></Cell>
            </Row>
          </xsl:for-each>
        </Table>
      </Worksheet>
    </Workbook>
  </xsl:template>

  <!-- One row of the Workflow sheet for a transaction, group or activity element. -->
  <xsl:template name="item">
    <xsl:param name="level"/>
    <xsl:variable name="style">
      <xsl:choose>
        <xsl:when test="$level = 'Activity'">Default</xsl:when>
        <xsl:otherwise><xsl:value-of select="$level"/></xsl:otherwise>
      </xsl:choose>
    </xsl:variable>
    <Row>
      <Cell ss:StyleID="{$style}"><Data ss:Type="String"><xsl:value-of select="$level"/></Data></Cell>
      <Cell ss:StyleID="{$style}"><Data ss:Type="String"><xsl:value-of select="IdentityPath"/></Data></Cell>
      <Cell ss:StyleID="{$style}"><Data ss:Type="String"><xsl:value-of select="Name"/></Data></Cell>
      <Cell ss:StyleID="{$style}"><Data ss:Type="String">
        <xsl:value-of select="Predecessors/Predecessor"/>
        <xsl:if test="Predecessors/Predecessor and Predecessors/PredecessorReset">,</xsl:if>
        <xsl:value-of select="Predecessors/PredecessorReset"/>
      </Data></Cell>
      <Cell ss:StyleID="{$style}"><Data ss:Type="String"><xsl:value-of select="PurposeRule"/></Data></Cell>
      <Cell ss:StyleID="{$style}"><Data ss:Type="String">
        <xsl:for-each select="Scripts/Script">
          <xsl:if test="position() &gt; 1">, </xsl:if>
          <xsl:value-of select="."/>
        </xsl:for-each>
      </Data></Cell>
      <Cell ss:StyleID="{$style}"><Data ss:Type="String"><xsl:value-of select="QuestionnaireRef"/></Data></Cell>
      <xsl:choose>
        <xsl:when test="Pages/@TotalVariable">
          <Cell ss:StyleID="{$style}"><Data ss:Type="Number"><xsl:value-of select="Pages/@TotalVariable"/></Data></Cell>
        </xsl:when>
        <xsl:otherwise>
          <Cell ss:StyleID="{$style}"><Data ss:Type="String"></Data></Cell>
        </xsl:otherwise>
      </xsl:choose>
      <xsl:for-each select="Roles/Role">
        <Cell ss:StyleID="Role"><Data ss:Type="String">
          <xsl:choose>
            <xsl:when test="@Access = '1'">-</xsl:when>
            <xsl:when test="@Permission = '8' or @Permission = '2'">W</xsl:when>
            <xsl:when test="@Permission = '16' or @Permission = '1'">R</xsl:when>
            <xsl:when test="@Permission = '32'">S</xsl:when>
          </xsl:choose>
        </Data></Cell>
      </xsl:for-each>
    </Row>
  </xsl:template>
</xsl:stylesheet>
