/*
 * Empty attribute type that DrawerAttribute, GroupAttribute and MetaAttribute extend.
 */
using System;

namespace NaughtyAttributes
{
	public class NaughtyAttribute : Attribute
	{
	}
}
