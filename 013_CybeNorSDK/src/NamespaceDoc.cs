using System;
using System.Diagnostics.CodeAnalysis;

namespace CybeNor.SDK
{
  // This class is for Sandcastle documentation only!

  /// <summary>
  /// CybeNor.SDK <br />
  /// Software.developer.kit.version 2.40.2243.1 <br />
  /// Version 2.40
  /// </summary>
  /// <remarks>
  /// <para>
  /// Our SDK allows clients to directly integrate our software in the third party solutions.
  /// </para>
  /// </remarks>
  [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Actually it's exactly what I want to do!")]
  [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Actually it's exactly what I want to do!")]

  [SuppressMessage(
      "Microsoft.Naming",
      "CA1720:IdentifiersShouldNotContainTypeNames",
      MessageId = "typeof",
      Justification = "Actually it's exactly what I want to do!")]
  internal class NamespaceDoc
  {
  }
}
