/*
 * Builds a case-insensitive set of role names once, in the constructor, and only reads it
 * afterwards. A null input sequence and null entries are skipped. Each remaining entry is
 * upper-cased, checked against the allowed pattern and added, so duplicates that differ only in
 * case collapse into one. The first invalid entry throws and aborts construction. Enumeration,
 * membership, emptiness and a comma-joined string all read that same set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Text.RegularExpressions;

using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// Enumerable of roles holding an RLS ACL.
/// </summary>
public class RlsAclRoleEnumerable: IEnumerable<string>
{
  /// <summary>
  /// The RLS ACL roles.
  /// </summary>
  private HashSet<string> _aclRoles = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

  /// <summary>
  /// Regular expression for valid roles.
  /// </summary>
  private static Regex _roleRegex = new Regex("^[A-Z0-9@-]+\\z",RegexOptions.Compiled);

  /// <summary>
  /// Constructor.
  /// </summary>
  public RlsAclRoleEnumerable(
    GlobalState owner
  , ExecutionOptions executionOptions
  , IEnumerable<string> newAclRoles
  )
  {
    if(newAclRoles is not null)
    {
      foreach(var newAclRole in newAclRoles)
      {
        if(newAclRole is not null)
        {
          // Upper-casing before validation lets lower-case input such as "admin" pass the
          // upper-case-only pattern as "ADMIN".
          var normalizedRole = newAclRole.ToUpperInvariant();
          ValidateRole(owner, executionOptions, normalizedRole);

          _aclRoles.Add(normalizedRole);
        }
      }
    }
  }

  /// <summary>
  /// Validates the role.
  /// </summary>
  private void ValidateRole(
    GlobalState  owner
  , ExecutionOptions executionOptions
  , string role
  )
  {
    // The constructor already skips nulls, so in practice this catches the empty string.
    if(string.IsNullOrEmpty(role))
    {
      throw
        new DraritixSystemException
          (
            owner,
            executionOptions,
            "itgenrse005",
            "Missing role."
          );
    }

    // Allows one or more of A-Z, 0-9, '@' and '-'; \z anchors at the true end, so "ADMIN\n" fails.
    if(!_roleRegex.IsMatch(role))
    {
      var exception = new ValidationException
        (
          owner,
          executionOptions,
          "itgenrse001",
          TranslationsManual.GetTranslationOfKey
            (
            owner,
            executionOptions,
            "fenladex_basics_rse001_user_message"
            )
          );
      // Attaches the rejected role to the exception data, since the translated message does not
      // include it.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-rls-role", role);

      throw exception;
    }
  }

  /// <inheritdoc/>
  public IEnumerator<string> GetEnumerator()
  {
    foreach(var staticRole in _aclRoles)
    {
      yield return staticRole;
    }
  }

  /// <inheritdoc/>
  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }

  /// <summary>
  /// Whether the role is present.
  /// </summary>
  public bool Contains(
    GlobalState owner
  , ExecutionOptions executionOptions
  , string aclRole)
  {
    if(string.IsNullOrEmpty(aclRole))
    {
      throw
        new DraritixSystemException
          (
            owner,
            executionOptions,
            "itgenrse006",
            "Missing role."
          );
    }

    // The set's ignore-case comparer makes "admin" match a stored "ADMIN" without normalising
    // here.
    if(_aclRoles.Contains(aclRole))
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Whether any role is present.
  /// </summary>
  public bool HasRoles(
    GlobalState owner
  , ExecutionOptions executionOptions)
  {
    return
      0
      < _aclRoles.Count();
  }

  /// <summary>
  /// String representation for keys.
  /// </summary>
  public override string ToString()
  {
    return StringifyFormat.JoinNull(",", _aclRoles);
  }
}
