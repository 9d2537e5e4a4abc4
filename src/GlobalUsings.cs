// InjectionRoot reaches Lanvania.Interface.Static's classes as Static.Persistent and Static.Student.
global using Static = Lanvania.Interface.Static;
