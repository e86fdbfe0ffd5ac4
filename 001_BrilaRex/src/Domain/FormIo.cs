/*
 * Two IPersistencyMapping implementations driven by Form.ApplyMapping. FormWriter reads each
 * linked member and stores it under its key in an INI key collection. FormLoader sets each member
 * from a DefaultsConfiguration. Both build a new Accessor on every call, compiling the member
 * lambda each time, and both treat TimeSpan values as seconds.
 */
using System;
using System.Linq.Expressions;
using BrilaRex.Extensions;
using BrilaRex.Utils;
using IniParser.Model;

namespace BrilaRex.Domain
{
  public class FormWriter : IPersistencyMapping
  {

    readonly KeyDataCollection store;

    public FormWriter(KeyDataCollection store)
    {
      this.store = store;
    }

    public void Link(string name, Expression<Func<string>> variable)
    {
      var accessor = new Accessor<string>(variable);
      // Strings are stored unconverted. Numbers, flags and durations go through the WriteDouble,
      // WriteInt and WriteBool extensions.
      store[name] = accessor.Get();
    }

    public void Link(string name, Expression<Func<double>> variable)
    {
      var accessor = new Accessor<double>(variable);
      store.WriteDouble(name, accessor.Get());
    }

    public void Link(string name, Expression<Func<TimeSpan>> variable)
    {
      var accessor = new Accessor<TimeSpan>(variable);
      // A duration is written as total seconds, so 1.5 minutes becomes 90.
      store.WriteDouble(name, accessor.Get().TotalSeconds);
    }

    public void Link(string name, Expression<Func<int>> variable)
    {
      var accessor = new Accessor<int>(variable);
      store.WriteInt(name, accessor.Get());
    }
    public void Link(string name, Expression<Func<bool>> variable)
    {
      var accessor = new Accessor<bool>(variable);
      store.WriteBool(name, accessor.Get());
    }
  }

  public class FormLoader : IPersistencyMapping
  {
    readonly DefaultsConfiguration config;

    public FormLoader(DefaultsConfiguration config)
    {
      this.config = config;
    }
    public void Link(string name, Expression<Func<string>> variable)
    {
      var accessor = new Accessor<string>(variable);
      accessor.Set(config[name]);
    }

    public void Link(string name, Expression<Func<double>> variable)
    {
      var accessor = new Accessor<double>(variable);
      accessor.Set(config.AsDouble(name));
    }
    public void Link(string name, Expression<Func<TimeSpan>> variable)
    {
      var accessor = new Accessor<TimeSpan>(variable);
      // Seconds are turned back into a TimeSpan, so 10 gives a 10-second span, matching how
      // FormWriter writes durations.
      accessor.Set(TimeSpan.FromSeconds(config.AsDouble(name)));
    }

    public void Link(string name, Expression<Func<int>> variable)
    {
      var accessor = new Accessor<int>(variable);
      accessor.Set(config.AsInt(name));
    }
    public void Link(string name, Expression<Func<bool>> variable)
    {
      var accessor = new Accessor<bool>(variable);
      accessor.Set(config.AsBool(name));
    }
  }
}
