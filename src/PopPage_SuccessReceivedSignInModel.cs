/*
 * Holds the five values shown by the sign-in reward popup: a name, a colour, a number string, an
 * icon name and an icon rotation. Each public property reads or writes its own UIBinding property,
 * which the view binds to. PopPage_SuccessReceivedSignIn fills these properties from its page
 * parameters.
 */
using UnityEngine;

public class PopPage_SuccessReceivedSignInModel : AbstractMode
{
  private readonly UIBinding.Property<string> _privateNameProperty;

  private readonly UIBinding.ColorProperty _privateColorProperty;

  private readonly UIBinding.Property<string> _privateNumProperty;

  private readonly UIBinding.Property<string> _privateIconProperty;

  private readonly UIBinding.Vector3Property _privateIconEulerProperty;

  /// <summary>
  /// Creates each binding property once, and passes the owning page to the base model constructor.
  /// </summary>
  public PopPage_SuccessReceivedSignInModel(AbstractPage basePage)
    : base(basePage)
  {
    _privateNameProperty = new UIBinding.Property<string>();
    _privateColorProperty = new UIBinding.ColorProperty();
    _privateNumProperty = new UIBinding.Property<string>();
    _privateIconProperty = new UIBinding.Property<string>();
    _privateIconEulerProperty = new UIBinding.Vector3Property();
  }

  public string Name
  {
    get
    {
      return _privateNameProperty.GetValue();
    }
    set
    {
      _privateNameProperty.SetValue(value);
    }
  }

  public Color Color
  {
    get
    {
      return _privateColorProperty.GetValue();
    }
    set
    {
      _privateColorProperty.SetValue(value);
    }
  }

  public string Num
  {
    get
    {
      return _privateNumProperty.GetValue();
    }
    set
    {
      _privateNumProperty.SetValue(value);
    }
  }

  public string Icon
  {
    get
    {
      return _privateIconProperty.GetValue();
    }
    set
    {
      _privateIconProperty.SetValue(value);
    }
  }

  public Vector3 IconEuler
  {
    get
    {
      return _privateIconEulerProperty.GetValue();
    }
    set
    {
      _privateIconEulerProperty.SetValue(value);
    }
  }
}
