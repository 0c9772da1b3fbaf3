/* TORVORIX POS setup, run on master right before CREATE DATABASE TORVORIXData: start from a fresh database. */
IF DB_ID(N'TORVORIXData') IS NOT NULL DROP DATABASE TORVORIXData
